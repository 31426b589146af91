using UnityEngine; 

public class DisableOnLowEnd : MonoBehaviour 
{ 
	public DisableOnLowEnd() 
	{ 
	} 
	
	private void Awake() 
	{ 
		if (QualitySettings.GetQualityLevel() == 0) gameObject.SetActive(false);
	} 
}
