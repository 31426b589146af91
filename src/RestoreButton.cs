using UnityEngine; 

public class RestoreButton : UIButton 
{ 
	public PanelManager panel; 
	
	/// <summary>
	/// Fires on press down. Restored items come back one at a time through RestoreTransaction.
	/// </summary>
	protected override void OnPress (bool isPressed) { 
		// this calls the UIButton onPress method 
		base.OnPress (isPressed); 
		
		// if the button has gone down ... 
		if (isPressed) { 
			//tell the helper we have clicked on the button 
			panel.RestoreAllPurchases(); 
		} 
	} 
	
	void Start () {
	
	} 
	
	void Update () {
	
	} 
}
