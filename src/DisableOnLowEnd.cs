/*
 * Deactivates its game object on wake when the current quality level index is 0.
 */
using UnityEngine; 

public class DisableOnLowEnd : MonoBehaviour 
{ 
	private void Awake() 
	{ 
		if (QualitySettings.GetQualityLevel() == 0) gameObject.SetActive(false);
	} 
}
