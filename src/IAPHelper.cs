/*
 * Wraps a set of native in-app purchase functions for Unity: one scene-persistent component
 * registers product IDs, reads product details and purchase state, starts purchases and passes
 * results back to game code through replaceable delegates. Init must run first; it stores the IDs
 * and handlers, feeds each ID to the native side on the iPhone player, then sets hasInit. Most
 * query and purchase methods check hasInit and, off the iPhone player, return placeholder values
 * instead of calling native code. The public Callback methods are the return path: each invokes
 * its stored delegate or, when none is set, logs a default message. ProductInfo is a read-only
 * holder for one product's display strings.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace IAPHelperNameSpace
{ 
    /// <summary>
    /// Fields are set only in the constructors and exposed only through getters, so an instance
    /// never changes after it is built.
    /// </summary>
    public class ProductInfo{
		private string displayPrice;
		private string displayName;
		private string displayDescription;
		private string contentID;

        /// <summary>
        /// The parameter order is name, description, price, content ID, which differs from the
        /// field order; GetStoreInfo passes its arguments in this order.
        /// </summary>
        public ProductInfo(string prodName, string prodDescript, string price, string cntID){
			displayPrice = price;
			displayName = prodName;
			displayDescription = prodDescript;
			contentID = cntID;
		}
        /// <summary>
        /// Fills every field with the same placeholder text, for a product that has no real data.
        /// </summary>
        public ProductInfo()
        {
            displayPrice = "Not Valid";
            displayName = "Not Valid";
            displayDescription = "Not Valid";
            contentID = "Not Valid";
        }
		
		public string GetPrice(){return displayPrice;}
		public string GetName(){return displayName;}
		public string GetDescription(){return displayDescription;}
		public string GetContentID(){return contentID;}
	}
    
}
public class IAPHelper : MonoBehaviour
{
    /// <summary>
    /// These bind to functions linked into the iOS player itself ("__Internal"), so they can only
    /// resolve in an iOS build.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _FirstInit();
    [DllImport("__Internal")]
    private static extern void _SecondInit();
    [DllImport("__Internal")]
    private static extern void _AddProductID( string productID );
    [DllImport("__Internal")]
    private static extern void _GetProductInfoFromStore();
    [DllImport("__Internal")]
    private static extern string _GetProductTitle(string productID);
    [DllImport("__Internal")]
    private static extern string _GetProductPrice(string productID );
    [DllImport("__Internal")]
    private static extern string _GetProductDescription(string productID);
    [DllImport("__Internal")]
    private static extern bool _HasProductBeenPurchased(string productID);
    [DllImport("__Internal")]
    private static extern bool _BuyProduct(string productID);
    [DllImport("__Internal")]
    private static extern void _RemoveAllProductIDsFromKeyChain();
    [DllImport("__Internal")]
    private static extern void _RestoreAllPreviousPurchased();

    /// <summary>
    /// Public, so Unity can also serialize it from the Inspector; Init overwrites it only when
    /// given a non-null array, and GetAllStoreInfo walks it directly.
    /// </summary>
    public string[] contentIDs;
    /// <summary>
    /// Becomes true only at the end of Init and guards most public entry points below.
    /// </summary>
    public bool hasInit = false;

    public delegate void StoreLoadSuccessDelegate(string empty);
    public delegate void StoreLoadFailDelegate(string empty);
    /// <summary>
    /// The complete and restore handlers receive a content ID; the others receive whatever string
    /// their Callback method is handed.
    /// </summary>
    public delegate void TransactionCompleteDelegate(string contentID);
    public delegate void TransactionFailDelegate(string empty);
    public delegate void TransactionRestoreDelegate(string contentID);
    public delegate void TransactionCancelledDelegate(string empty);

    private StoreLoadSuccessDelegate storeLoadSuccessDel;
    private StoreLoadFailDelegate storeLoadFailDel;
    private TransactionCompleteDelegate transactionCompleteDel;
    private TransactionFailDelegate transactionFailDel;
    private TransactionRestoreDelegate transactionRestoreDel;
    private TransactionCancelledDelegate transactionCancelledDel;

    protected static IAPHelper m_singleton; // MonoBehaviour singleton, work with GameObject
    public static IAPHelper Singleton
    {
        get { return m_singleton; }
    }

    void Awake()
    {
        // Each instance that wakes overwrites the singleton, and the GameObject is renamed to the
        // class name, so anything that addresses it by name finds it whatever the scene called it.
        m_singleton = this;
        gameObject.name = this.GetType().Name;
        DontDestroyOnLoad(gameObject);
    }

    public void Init(
        string[] contentIDStrs, 
        StoreLoadSuccessDelegate storeLoadSuccessD, 
        StoreLoadFailDelegate storeLoadFailD, 
        TransactionCompleteDelegate transactionCompleteD, 
        TransactionFailDelegate transactionFailD, 
        TransactionRestoreDelegate transactionRestoreD, 
        TransactionCancelledDelegate transactionCancelledD
    )
    {
        // A null array keeps the contentIDs already assigned, for example from the Inspector,
        // rather than clearing them.
        if( contentIDStrs != null )
        {
            contentIDs = contentIDStrs;
        }

        // Handlers are stored even when null; a null handler makes its callback fall back to
        // default logging.
        storeLoadSuccessDel = storeLoadSuccessD;
        storeLoadFailDel = storeLoadFailD;
        transactionCompleteDel = transactionCompleteD;
        transactionFailDel = transactionFailD;
        transactionRestoreDel = transactionRestoreD;
        transactionCancelledDel = transactionCancelledD;

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // The order is fixed: _FirstInit, then every ID through _AddProductID, then
            // _SecondInit. contentIDs must be non-null here.
            _FirstInit();
            for (int i = 0; i < contentIDs.Length; i++)
            {
                _AddProductID(contentIDs[i]);
            }
            _SecondInit();
        }
        // Set on every platform, so the non-iPhone fallbacks below also run after Init.
        hasInit = true;
    }

    public void GetProductInfoFromStore()
    {
        if (!hasInit)
        {
            Debug.LogError("IAPHelper has not been initialized yet");
            return;
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // No result comes back from this call, so any outcome has to arrive through a later
            // call into this object.
            _GetProductInfoFromStore();
        }
        else
        {
            Debug.Log("This is where it'd normally ask the store for product info");
        }
    }

    /// <summary>
    /// Has no hasInit check of its own; each GetStoreInfo call checks, so before Init the array
    /// holds one null per ID. Three IDs give three entries in the same order.
    /// </summary>
    public IAPHelperNameSpace.ProductInfo[] GetAllStoreInfo()
    {
        List<IAPHelperNameSpace.ProductInfo> infos = new List<IAPHelperNameSpace.ProductInfo>();

        for( int i = 0; i < contentIDs.Length; i++)
        {
            infos.Add( GetStoreInfo( contentIDs[i] ) );
        }

        return infos.ToArray();
    }
    
    public IAPHelperNameSpace.ProductInfo GetStoreInfo(string contentIDStr)
    {
        if (!hasInit)
        {
            Debug.LogError("IAPHelper has not been initialized");
            return null;
        }

        // Placeholder values used off the iPhone player: the ID "gems" yields the name "N gems"
        // and the price "P: $$$".
        string displayName = "N " + contentIDStr;
        string displayPrice = "P: $$$";
        string displayDescription = "Must run this in iOS environment";

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Three separate native lookups for each product; the values are whatever the native
            // side holds for that ID at this moment.
            displayName = _GetProductTitle(contentIDStr);
            displayPrice = _GetProductPrice(contentIDStr);
            displayDescription = _GetProductDescription(contentIDStr);
        }
        
        return new IAPHelperNameSpace.ProductInfo(displayName, displayDescription, displayPrice, contentIDStr );
    }

    public bool HasUnlockedItem(string contentIDStr)
    {
        if(!hasInit)
        {
            Debug.LogError("IAPHelper has not been initialized");
            return false;
        }

        // A null or empty ID counts as unlocked on every platform, so content with no ID is
        // treated as always available.
        if( contentIDStr == null || contentIDStr == string.Empty )
        {
            return true;
        }
        
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return _HasProductBeenPurchased(contentIDStr);
        }
        // Off the iPhone player, no item with a real ID is unlocked.
        return false;
    }

    public bool PurchaseItem(string contentIDStr)
    {
        if (!hasInit)
        {
            Debug.LogError("IAPHelper has not been initialized");
            return false;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // The bool is the immediate return of the native call; the Callback methods below
            // carry the later transaction events.
            return _BuyProduct(contentIDStr);
        }
        else
        {
            // Mirrors HasUnlockedItem off the iPhone player: only a null or empty ID reports
            // success.
            if (contentIDStr == null || contentIDStr == string.Empty)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public void RestoreAllPurchasedItems(string[] contentIDStrs)
    {
        if (!hasInit)
        {
            Debug.LogError("IAPHelper has not been initialized");
            return;
        }
    }

    public void ResetDeviceOfPurchases()
    {
        // This method and RestoreAllPurchases call native code directly, without the hasInit or
        // platform checks used above.
        _RemoveAllProductIDsFromKeyChain();
    }

    public void RestoreAllPurchases()
    {
        _RestoreAllPreviousPurchased();
    }

    public void SetStoreLoadSuccessDelegate(StoreLoadSuccessDelegate newDel)
    {
        // Each setter replaces one handler after Init; passing null brings back the default log
        // message for that event.
        storeLoadSuccessDel = newDel;
    }

    public void SetStoreLoadFailDelegate(StoreLoadFailDelegate newDel)
    {
        storeLoadFailDel = newDel;
    }

    public void SetTransactionCompleteDelegate(TransactionCompleteDelegate newDel)
    {
        transactionCompleteDel = newDel;
    }

    public void SetTransactionFailDelegate(TransactionFailDelegate newDel)
    {
        transactionFailDel = newDel;
    }

    public void SetTransactionRestoreDelegate(TransactionRestoreDelegate newDel)
    {
        transactionRestoreDel = newDel;
    }

    public void SetTransactionCancelledDelegate(TransactionCancelledDelegate newDel)
    {
        transactionCancelledDel = newDel;
    }

    // On successful retreival of product info from the store
    public void CallbackStoreLoadedSuccessful(string empty)
    {
        if( storeLoadSuccessDel != null )
        {
            // The string received is handed to the handler unchanged.
            storeLoadSuccessDel( empty );
        }
        else
        {
            Debug.Log("Default Store loaded successful");
        }
    }

    // On failed retreival of product info from the store
    public void CallbackStoreLoadedFail(string empty)
    {
        if( storeLoadFailDel != null )
        {
            storeLoadFailDel(empty);
        }
        else
        {
            Debug.Log("Default Store loaded failure");
        }
    }

    //When a transaction is completed
    public void CallbackTransactionComplete(string contentID)
    {
        if( transactionCompleteDel != null )
        {
            // The content ID also appears in the fallback log, for example "Default Transaction
            // Complete for gems".
            transactionCompleteDel( contentID );
        }
        else
        {
            Debug.Log( string.Format("Default Transaction Complete for {0}", contentID) );
        }
    }

    //when a transaction is restored
    public void CallbackRestoreTransaction(string contentID)
    {
        if (transactionRestoreDel != null)
        {
            // A restored purchase has its own handler, separate from transactionCompleteDel, so
            // restores and new purchases reach different code.
            transactionRestoreDel(contentID);
        }
        else
        {
            Debug.Log(string.Format("Default Transaction Restored for {0}", contentID));
        }
    }

    //when a transaction has failed to complete
	public void CallbackTransactionFailed(string empty)
    {
        if (transactionFailDel != null)
        {
            transactionFailDel(empty);
        }
        else
        {
            Debug.Log("Default Transaction failed");
        }
    }
	
	public void CallbackTransactionCancelled(string empty)
	{
        if (transactionCancelledDel != null)
        {
            // Cancellation has its own handler, separate from transactionFailDel, so a cancel and
            // a failure can be handled differently.
            transactionCancelledDel(empty);
        }
        else
        {
            Debug.Log("Default Transaction Cancelled");
        }
	}

}
