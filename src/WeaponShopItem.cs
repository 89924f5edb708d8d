/*
 * Shop panel for one weapon. A button click plays a sound and passes weaponID to
 * clickToButtonAction, while SetItem, SetChanged and UnChanged switch the panel between its price,
 * BOUGHTED and SELECTED.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WeaponShopItem : MonoBehaviour
{
	/// <summary>
	/// Stays -1 until set; WeaponShop registers only items whose ID matches a cloud row.
	/// </summary>
	public int weaponID = -1;

	[Header("UI:")]
	public Button buyButton;
	public Text priceText;
	public Text changedText;

	public Action<int> clickToButtonAction;
	//-------------------------
	void Awake()
	{
		if (buyButton) buyButton.onClick.AddListener(ClickToButton);
	}
	//-------------------------
	void ClickToButton()
	{
		if (SoundManager.Instance)
			SoundManager.Instance.PlayOneShotSound(SoundType.CLICK_BUTTON);
		
		if (clickToButtonAction != null)
		{
			clickToButtonAction(weaponID);
		}
	}
	//-------------------------
	public void SetItem(bool isBought, float price)
	{
		if (priceText)
		{
			priceText.gameObject.SetActive(!isBought);

			// The text is set even when hidden; "#0" rounds to whole units, e.g. 149.7 shows
			// "150".
			priceText.text = price.ToString("#0");
		}

		SetChangedElement(isBought, "BOUGHTED");
	}
	//-------------------------
	public void SetChanged()
	{
		if (priceText)
		{
			priceText.gameObject.SetActive(false);
		}

		SetChangedElement(true, "SELECTED");
	}
	//-------------------------
	public void UnChanged()
	{
		if (priceText)
		{
			priceText.gameObject.SetActive(false);
		}

		SetChangedElement(true, "BOUGHTED");
	}

	//-------------------------
	void SetChangedElement(bool isActive, string txt)
	{
		if (changedText)
		{
			changedText.gameObject.SetActive(isActive);
			changedText.text = txt;
		}
	}
}
