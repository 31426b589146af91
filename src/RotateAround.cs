using UnityEngine;

// A silly script that rotates around a transform(arbitrary point in parent space)
public class RotateAround : MonoBehaviour{
	// Speed for rotation
	public float speed;
	public Vector3 point;

	void Start(){
		// Get the world position of the rotate around point
		point = transform.TransformPoint(point);
	}

	void Update(){
		transform.RotateAround( point , Vector3.up , Time.deltaTime * speed );
	}

	void OnDrawGizmosSelected(){
		// Draw a sphere at where the rotate point is
		Gizmos.DrawSphere( Application.isPlaying ? point : transform.TransformPoint( point ) , 2);
	}
}
