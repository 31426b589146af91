using UnityEngine; 

public class InitButton : UIButton 
{ 
	public PanelManager manager; 
	
	/// <summary>
	/// Acts on release. BeginInit then hides this button.
	/// </summary>
	protected override void OnPress (bool isPressed) { 
		base.OnPress (isPressed); 
		
		// when the button is released, start the initialisation 
		if(isPressed == false) 
		{
			manager.BeginInit(); 
		}
	} 
	
	void Start () { 
	} 
	
	void Update () { 
	} 
}
