/*
 * Component holding an array of IAPProduct references, set in the inspector.
 */
using UnityEngine;

public class IAPProductOrganizer : MonoBehaviour {

    public IAPProduct[] iapProducts;

}
