using UnityEngine; 

public class DisableOnLowEnd : MonoBehaviour 
{ 
	public DisableOnLowEnd() 
	{ 
	} 
	
	private void Awake() 
	{ 
	} 
}
