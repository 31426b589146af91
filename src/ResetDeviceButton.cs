using UnityEngine; 

public class ResetDeviceButton : UIButton 
{ 
	public PanelManager panel; 
	
	/// <summary>
	/// Fires on press down, and each press calls ResetDevice with no confirmation.
	/// </summary>
	protected override void OnPress (bool isPressed) { 
		// this calls the UIButton onPress method 
		base.OnPress (isPressed); 
		
		// if the button has gone down ... 
		if (isPressed) { 
			//tell the helper we have clicked on the button 
			panel.ResetDevice(); 
		} 
	} 
	
	void Start () {
	
	} 
	
	void Update () {
	
	} 
}
