/*
 * A button that runs the base press handling and then logs a message on both press and release.
 */
using UnityEngine; 

public class TestButton : UIButton
{
	void Start() 
	{ 
	}
	 
	void Update() 
	{ 
	}
	
	protected override void OnPress (bool isPressed) { 
		base.OnPress (isPressed); 
		Debug.Log ("Hey"); 
	} 
}
