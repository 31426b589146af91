/*
 * Component holding one product ID string, set per instance.
 */
using UnityEngine;

public class IAPProduct : MonoBehaviour {

    public string productID;
}
