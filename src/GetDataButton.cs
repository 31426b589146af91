using UnityEngine; 

public class GetDataButton : UIButton 
{ 
	public PanelManager manager; 
	
	/// <summary>
	/// Acts on release, unlike the buy, reset and restore buttons.
	/// </summary>
	protected override void OnPress (bool isPressed) { 
		base.OnPress (isPressed); 
		
		// when the button is released, reload the store data 
		if(isPressed == false) 
		{
			manager.ReloadData(); 
		}
	} 
	
	void Start () {
	
	} 
	
	void Update () {
	
	} 
}
