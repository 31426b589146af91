using UnityEngine;

/// <summary>
/// Every method is a stub: purchases always report success and getters return fixed placeholder
/// text.
/// </summary>
public static class IAPManager {

    private static string currentSelectedProductID;

    public static void SetCurrentSelectedProductID(string newID) { }
    public static string GetCurrentSelectedProductID() { return "0"; }

    public static void PurchaseCurrentSelectedID() { }
    public static bool HasPurchasedCurrentSelectedID() { return true; }

    public static string GetCurrentSelectedPrice() { return "$0"; }
    public static string GetCurrentSelectedName() { return "Name"; }
    public static string GetCurrentSelectedDescription() { return "Description"; }
}
