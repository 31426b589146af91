using UnityEngine;
using System.Collections;

/// <summary>
/// The in-game HUD: floating score text, the bonus banner, the menu button and the load icon.
/// </summary>
public class HUDManager : MonoBehaviour
{
	public HUDStorePanel m_storePanel;
	public HUDTitlesAnimate m_titlesPanel;
	// Inactive template copied for each floating text.
	public UILabel m_textTemplate;
	public UILabel m_bonusLabel;
	public GameObject m_menuButton;
	public GameObject m_loadIcon;

	// Levels are numbered from 1.
	public int CurSelectedLevel = 1;

	// The store panel is hidden at load, so the HUD joins the store to it.
	void Start()
	{
		IAPHelper.Singleton.Init(null, null, null, id => m_storePanel.PurchaseSucessful(), id => m_storePanel.PurchaseFailed(), null, id => m_storePanel.PurchaseCancelled());
	}

	public void SpawnText(string text, Vector3 position, Color color, float time)
	{
		GameObject copy = (GameObject)Instantiate(m_textTemplate.gameObject, position, Quaternion.identity);
		copy.transform.parent = transform;
		UILabel label = copy.GetComponent<UILabel>();
		label.text = text;
		label.color = color;
		copy.SetActive(true);
		Destroy(copy, time);
	}

	public void BonusText(string text, Color color)
	{
		m_bonusLabel.text = text;
		m_bonusLabel.color = color;
		m_bonusLabel.gameObject.SetActive(true);
		// A new bonus restarts the 2 s it stays up.
		StopAllCoroutines();
		StartCoroutine(HideBonus());
	}

	IEnumerator HideBonus()
	{
		yield return new WaitForSeconds(2f);
		m_bonusLabel.gameObject.SetActive(false);
	}

	public void ShowMenuButton()
	{
		m_menuButton.SetActive(true);
	}

	public void ShowLoadIcon()
	{
		m_loadIcon.SetActive(true);
	}

	public void HideLoadIcon()
	{
		m_loadIcon.SetActive(false);
	}
}
