using UnityEngine;

public class AddForce : MonoBehaviour {
	
	public float force;

	// Update is called once per frame
	private void Update () {
		// Adds a continuous force along local forward every frame, so it needs a Rigidbody on this
		// object.
		rigidbody.AddForce(transform.forward * force, ForceMode.Force);
	}
}
