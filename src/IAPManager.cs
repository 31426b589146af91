using UnityEngine;

/// <summary>
/// Keeps the selected product ID and asks IAPHelper about it; a purchase the store refuses shows
/// the store panel's error.
/// </summary>
public static class IAPManager {

    private static string currentSelectedProductID;

    public static void SetCurrentSelectedProductID(string newID) { currentSelectedProductID = newID; }
    public static string GetCurrentSelectedProductID() { return currentSelectedProductID; }

    public static void PurchaseCurrentSelectedID() { if (!IAPHelper.Singleton.PurchaseItem(currentSelectedProductID)) GameManager.HUD.m_storePanel.PurchaseFailed(); }
    public static bool HasPurchasedCurrentSelectedID() { return IAPHelper.Singleton.HasUnlockedItem(currentSelectedProductID); }

    public static string GetCurrentSelectedPrice() { return IAPHelper.Singleton.GetStoreInfo(currentSelectedProductID).GetPrice(); }
    public static string GetCurrentSelectedName() { return IAPHelper.Singleton.GetStoreInfo(currentSelectedProductID).GetName(); }
    public static string GetCurrentSelectedDescription() { return IAPHelper.Singleton.GetStoreInfo(currentSelectedProductID).GetDescription(); }
}
