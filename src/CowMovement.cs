/*
 * Makes a cow wander. It alternates between idle and walking periods whose lengths are randomised
 * by plus or minus the variation. While walking it moves forward at moveSpeed, and it turns 90
 * degrees when it enters a trigger outside the Terrain layer. While the component is enabled, the
 * collider is a trigger and the rigidbody is kinematic; disabling it hands the body back to
 * physics.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Rigidbody))]
public class CowMovement : MonoBehaviour {
  public float idleTime;
  public float idleTimeVariation;
  public float moveTime;
  public float moveTimeVariation;
  public float moveSpeed;
  private bool rotating;
	private float curAngle;
	private float timer;
	private bool isIdle = true;
	
	void OnEnable()
	{
	  // With the Idle clip at zero speed, idle holds a still pose.
	  animation["Idle"].speed = 0.0f;
		collider.isTrigger = true;
		rigidbody.isKinematic = true;
		isIdle = true;
		// Example: idleTime 5 with variation 2 starts the first walk 3 to 7 seconds after
		// enabling.
		timer = Time.time + idleTime  + Random.Range(-idleTimeVariation, idleTimeVariation);
	}
	
	void OnDisable() {
	
	  collider.isTrigger = false;
 		rigidbody.isKinematic = false;
		isIdle = false;
		timer = Time.time;
	}
	
	IEnumerator StopFinished(float delay)
	{
	  yield return new WaitForSeconds(delay);
	  
	  animation.enabled = false;
	}
	
	// prevent "hopping"
	IEnumerator DelayedWalk() {
	
	  yield return new WaitForEndOfFrame();
	  
	  animation.CrossFade("Walk", 0.6f);
	}

	// Update is called once per frame
	void Update () {
	  if (isIdle && timer < Time.time )
	  {
	    isIdle = false;
	    timer = Time.time + moveTime + Random.Range(-moveTimeVariation, moveTimeVariation);
		animation.enabled = true;
	    animation.Play("Idle");
		StartCoroutine(DelayedWalk());	    
	  }
	  else if (!isIdle && timer < Time.time)
	  {
	    isIdle = true;
	    timer = Time.time + idleTime + Random.Range(-idleTimeVariation, idleTimeVariation);
	    animation.CrossFade("Idle", 1.0f);
		// Turns the animation component off once the one-second crossfade into Idle has finished.
		StartCoroutine(StopFinished(1.0f));
	  }
	  else if (!isIdle && !rotating)
	  {
	    transform.Translate(Vector3.forward * Time.deltaTime * moveSpeed);
	  }
	}
	
	void OnTriggerEnter(Collider col) {
		if(col.gameObject.layer != LayerMask.NameToLayer("Terrain"))
	    	StartCoroutine(Turn(90));
	}

	IEnumerator Turn(float angle) {
		// A turn already in progress ignores new requests.
		if (rotating)
		  yield break;
		curAngle = transform.eulerAngles.y;
		  
		if (isIdle)
		  animation.CrossFade("Walk", 0.2f);

		rotating = true;
		var newAngle = curAngle + angle;
		// Turns at 50 degrees per second, so 90 degrees takes about 1.8 seconds; Update does not
		// translate meanwhile.
		while(curAngle<newAngle) {
			curAngle = Mathf.MoveTowards(curAngle, newAngle, 50 * Time.deltaTime);

			transform.rotation =
				Quaternion.Euler(0, curAngle, 0);

			yield return null;
		}
		rotating = false;
		
		if (isIdle)
		  animation.CrossFade("Idle", 0.2f);
	}
}
