/*
 * Once physics is enabled on its BaseObject, removes any MoveAlongPath component and stops its
 * iTween motion, so physics alone moves it.
 */
using UnityEngine;

public class StopMovement : MonoBehaviour {
	
	void OnEnable() {
		GetComponent<BaseObject>().OnEnabledPhysics += Stop;
	}
	
	public void Stop() {
		
		MoveAlongPath map = GetComponent<MoveAlongPath>();
		
		if(map) { 
			Destroy(map);
			iTween.Stop(gameObject);
		}
	}
	
	void OnDestroy() {
		GetComponent<BaseObject>().OnEnabledPhysics -= Stop;
	}
	
	void OnDisable() {
		GetComponent<BaseObject>().OnEnabledPhysics -= Stop;
	}
}
