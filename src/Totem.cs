/*
 * Drives a totem's shop card. `InitTotem` hooks `BuyAmazonButton` so a click passes `TotemName` to
 * `buyTotemAction`, then sets the display state. `SetActiveTotem` shows `BuyButton` only when not
 * bought and `CoreHelpers.Ads` is true, and `BuyAmazonButton` only when it is false. The bought
 * marker and amount bar appear only when bought.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Totem : MonoBehaviour
{
	public string TotemName = string.Empty;
	public Button BuyButton;
	public Button BuyAmazonButton;
	public GameObject BoughtedObject;
	public Slider AmountBar;

	public Action<string> buyTotemAction;

	public void InitTotem(bool isBoughted = false)
	{
		if (BuyAmazonButton)
			BuyAmazonButton.onClick.AddListener(TapToButton);

		SetActiveTotem(isBoughted);
		
		if (AmountBar)
			AmountBar.value = 1;
	}

	void TapToButton()
	{
		if (buyTotemAction != null)
		{
			buyTotemAction(TotemName);
		}
	}

	public void SetActiveTotem(bool isBoughted)
	{
		if(BuyButton)
			BuyButton.gameObject.SetActive(!isBoughted && CoreHelpers.Ads);

		if (BuyAmazonButton)
			BuyAmazonButton.gameObject.SetActive(!CoreHelpers.Ads);

		if (BoughtedObject)
			BoughtedObject.SetActive(isBoughted);
		
		if(AmountBar)
			AmountBar.gameObject.SetActive(isBoughted);
	}

	public void SetAmount(float rate)
	{
		if (AmountBar)
		{
			AmountBar.gameObject.SetActive(rate > 0);
			AmountBar.value = rate;
		}
	}
}
