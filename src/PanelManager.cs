/*
 * Runs a test store screen on top of IAPHelper. Initialising registers this object's callbacks,
 * and reloading requests product data. The store-loaded callback then fills the item rows and
 * shows buy buttons only for items not yet unlocked. Purchase and restore callbacks hide the buy
 * button of every row whose content ID matches. The get-data and reset buttons only appear after
 * BeginInit, so data can only be requested after initialising.
 */
using UnityEngine; 
using IAPHelperNameSpace; 

public class PanelManager : MonoBehaviour {
	public UILabel statusLabel; 
	public InitButton initButton; 
	public GetDataButton getDataButton;
	public ResetDeviceButton resetButton; 
	public RestoreButton restoreButton; 
	public ItemLabel[] infoLabels;
	
	void Start () { 
		UpdateStatus("NOT INITED"); 
		initButton.gameObject.SetActive(true); 
		getDataButton.gameObject.SetActive(false); 
	} 
	
	void UpdateStatus(string text) { 
		// Status text is uppercased, so "Inited" shows as "STATUS - INITED".
		statusLabel.text = string.Format ("STATUS - {0}", text.ToUpper()); 
	} 
	
	public void BeginInit() { 
		// The first slot gets null, and TransactionFailed fills two callback slots, so both of
		// those callbacks only log.
		IAPHelper.Singleton.Init (null,this.StoreLoadedSuccessful, this.StoreLoadedFail, this.TransactionComplete, this.TransactionFailed,this.RestoreTransaction, this.TransactionFailed); 
		
		initButton.gameObject.SetActive(false); 
		getDataButton.gameObject.SetActive(true); 
		resetButton.gameObject.SetActive(true); 
		
		UpdateStatus("Inited"); 
	} 
	
	public void ReloadData() {
		UpdateStatus("Waiting for store data..."); 
		IAPHelper.Singleton.GetProductInfoFromStore();
	} 
	
	public void StoreLoaded() {
		Debug.Log("S1"); 
		UpdateStatus("Received store data!"); 
		Debug.Log("S2"); 
		ProductInfo[] infoList = IAPHelper.Singleton.GetAllStoreInfo(); 
		Debug.Log("S3"); 
		
		// Stops at the shorter of the two arrays; rows beyond the product count keep their
		// previous text and content ID.
		for (int i = 0; i < infoLabels.Length && i < infoList.Length; i++) {
			infoLabels[i].gameObject.SetActive(true); 
			// The price is shown with two decimals; for example, a product named "gem" at 0.5
			// becomes "GEM - 0.50".
			infoLabels[i].titleLabel.text = string.Format("{0} - {1:0.00}", infoList[i].GetName().ToUpper(), infoList[i].GetPrice()); 
			infoLabels[i].descriptLabel.text = string.Format("{0}", infoList[i].GetDescription().ToUpper()); 
			infoLabels[i].contentID = infoList[i].GetContentID();
			Debug.Log ("Stuff " + infoLabels[i].titleLabel.text + " | " + infoLabels[i].descriptLabel.text + " | " + infoLabels[i].contentID); 
		}
		Debug.Log("S4"); 
		// Covers every row, not just the rows filled above, and sets each buy button from the
		// unlock state of that row's content ID.
		for (int i = 0; i < infoLabels.Length; i++) { 
			bool bought = IAPHelper.Singleton.HasUnlockedItem(infoLabels[i].contentID); 
			
			if (bought) { 
				DeactivateButton (i); 
			} else { 
				ActivateButton (i); 
			} 
		} 
	} 
	
	void ActivateButton(int index) { 
		infoLabels[index].titleLabel.color = Color.green; 
		infoLabels[index].buyButton.gameObject.SetActive(true); 
	} 
	
	void DeactivateButton(int index) { 
		infoLabels[index].titleLabel.color = Color.yellow; 
		infoLabels[index].buyButton.gameObject.SetActive(false); 
		Debug.Log("index " + index + " beenbought " + infoLabels[index].contentID); 
	} 
	
	public void BuyItem(string contentID) { 
		IAPHelper.Singleton.PurchaseItem(contentID); 
	} 
	
	public void ResetDevice() { 
		IAPHelper.Singleton.ResetDeviceOfPurchases(); 
	} 
	
	public void RestoreAllPurchases() { 
		IAPHelper.Singleton.RestoreAllPurchases(); 
	} 
	
	void UpdateFromPurchaseOrRestore(string contentID) { 
		for (int i = 0; i < infoLabels.Length; i++) { 
			// Every row with a matching ID is deactivated, so rows that share an ID all lose their
			// buy button.
			if (string.Equals(infoLabels[i].contentID, contentID)) { 
				DeactivateButton (i); 
			} 
		} 
	} 
	
	public void StoreLoadedSuccessful(string empty) { 
		Debug.Log ("Store loaded successful"); 
		StoreLoaded(); 
	} 
	
	public void StoreLoadedFail(string empty) { 
		Debug.Log ("Store loaded failure"); 
		
	} 
	
	public void TransactionComplete(string contentID) { 
		Debug.Log (string.Format ("Transaction Complete for {0}", contentID)); 
		UpdateFromPurchaseOrRestore(contentID); 
	} 
	
	public void RestoreTransaction(string contentID) { 
		Debug.Log (string.Format ("Transaction Restored for {0}", contentID)); 
		UpdateFromPurchaseOrRestore(contentID); 
	} 
	
	public void TransactionFailed(string empty) { 
		Debug.Log ("Transaction failed"); 
	} 
	
	// Update is called once per frame
	void Update () {
	
	}
}
