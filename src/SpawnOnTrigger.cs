/*
 * Spawns a copy of m_toSpawn wherever any collider enters this trigger.
 */
using UnityEngine;

public class SpawnOnTrigger : MonoBehaviour {
	public GameObject m_toSpawn;
	
	void OnTriggerEnter(Collider other) {
		Instantiate(m_toSpawn, other.transform.position, Quaternion.identity);
	}
}
