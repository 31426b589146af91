using UnityEngine; 

public class BuyButton : UIButton 
{ 
	public PanelManager panel; 
	public ItemLabel itemLabel; 
	
	/// <summary>
	/// Fires on press down. contentID must already be set by PanelManager.StoreLoaded.
	/// </summary>
	protected override void OnPress (bool isPressed) { 
		// this calls the UIButton onPress method 
		base.OnPress (isPressed); 
		
		// if the button has gone down ... 
		if (isPressed) { 
			//tell the helper we have clicked on the button 
			Debug.Log("content id for " + gameObject.name + " is " + itemLabel.contentID); 
			panel.BuyItem(itemLabel.contentID); 
		} 
	} 
	
	void Start () {
	
	} 
	
	void Update () {
	
	} 
}
