/*
 * Drives the in-app purchase panel. Show fills it from the currently selected store product and
 * activates it. Clicking the buy button reaches Buy through a message component added in Start.
 * The purchase outcome methods then clear the blocking overlay and load icon, or show an error
 * popup.
 */
using System;
using UnityEngine; 

public class HUDStorePanel : MonoBehaviour 
{ 
	public UILabel m_description; 
	public UIButton m_buyButton; 
	public UILabel m_buyButtonLabel; 
	public UILabel m_title; 
	public UITexture m_image; 
	public Transform m_blanker; 
	public GameObject m_errorPopup; 
	public Texture2D[] m_lvlImages; 
	public GameObject m_sparkles; 

	
	public void Start() 
	{ 
		// Trigger to call the function telling IAPManager to purchase the product ID 
		UIButtonMessage buyButtonMessage = m_buyButton.gameObject.AddComponent<UIButtonMessage>(); 
		buyButtonMessage.target = gameObject; 
		buyButtonMessage.trigger = AnimationOrTween.UITrigger.OnClick; 
		buyButtonMessage.functionName = "Buy"; 
	} 

	
	public void Set(string levelName = "Level", string description = "Description", Texture2D image = null, string price = "none") 
	{
		m_description.text = description.ToUpper(); 
		m_title.text = levelName.ToUpper(); 
		m_image.mainTexture = image; 
		m_buyButtonLabel.text = "BUY " + price; 
	} 
	
	
	public void Buy() 
	{ 
		// The blanker and load icon stay visible until PurchaseSucessful or PurchaseCancelled
		// hides them again.
		m_blanker.gameObject.SetActive(true); 
		GameManager.HUD.ShowLoadIcon(); 
		IAPManager.PurchaseCurrentSelectedID(); 
	} 
	
	
	public void Close() 
	{ 
		gameObject.GetComponent<HUDAnimateOnEnable>().Disable(); 
	} 


	public void Show() 
	{ 
		// Level numbers start at 1, so level 1 shows m_lvlImages[0]; a level of 0, or one past the
		// array length, would throw.
		GameManager.HUD.m_storePanel.Set(IAPManager.GetCurrentSelectedName(),IAPManager.GetCurrentSelectedDescription(),m_lvlImages[(GameManager.HUD.CurSelectedLevel - 1)],  IAPManager.GetCurrentSelectedPrice()); 
		NGUITools.SetActive(gameObject, true); 
	} 

	
	public void PurchaseSucessful() 
	{ 
		GameManager.HUD.HideLoadIcon(); 
		m_blanker.gameObject.SetActive(false); 
		Close(); 
		GameObject.Instantiate(m_sparkles, transform.position, m_sparkles.transform.rotation); 
	} 

	
	public void PurchaseFailed() 
	{ 
		NGUITools.SetActive(m_errorPopup, true); 
	} 

	
	public void PurchaseCancelled() 
	{ 
		GameManager.HUD.HideLoadIcon(); 
		m_blanker.gameObject.SetActive(false); 
	} 
} 
