/*
 * Rotates the object about its local axes by rotationPerSec degrees per second, scaled by frame
 * time.
 */
using UnityEngine; 

public class SimpleRotate : MonoBehaviour 
{
	public Vector3 rotationPerSec; 
	private void Update() 
	{
		transform.Rotate (rotationPerSec * Time.deltaTime, Space.Self);
	}
}
