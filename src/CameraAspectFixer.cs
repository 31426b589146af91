/*
 * Narrows the camera's field of view once, on wake, when the aspect is wider than 1.334; for
 * example, at 16:9 a field of view of 60 becomes 46.2.
 */
using UnityEngine; 

public class CameraAspectFixer : MonoBehaviour 
{
	private void Awake()
	{
		if(this.camera.aspect > 1.334f) { 
			this.camera.fieldOfView *= 0.77f; 
		}
	} 
}
