/*
 * Holds the title and description labels, the content ID and the buy button for one store item
 * row.
 */
using UnityEngine;

public class ItemLabel : MonoBehaviour {
	public UILabel titleLabel;
	public UILabel descriptLabel;
	public string contentID;
	public BuyButton buyButton;
}
