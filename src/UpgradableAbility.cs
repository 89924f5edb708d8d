/*
 * Shows an ability's upgrade level on a bar along with the next level's price, and raises
 * UpgradeEvent when tapped; UpgradeAbility only advances the shown level.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UpgradableAbility : MonoBehaviour
{
	public string abilityTypeName;
	public GameObject buyButton;

	[Space(10)]
	public int[] levelsPrices;
	public Bar bar;
	public Text priceText;
	public Text nameText;
	[HideInInspector]
	public int index;

	public Action<UpgradableAbility> UpgradeEvent;
	//-------------------------
	void OnValidate()
	{
	}
	//-------------------------
	public void Awake()
	{
	}

	//-------------------------
	public void SetAbility(int[] prices, int level)
	{
		// index is the current level and also the position of the next price; e.g. three prices at
		// level 1 fill one segment and show levelsPrices[1].
		index = level;
		levelsPrices = prices;
		bar.total = levelsPrices.Length;
		bar.Initialize();
		bar.Fill = level <= bar.total ? level : bar.total;

		SetBarAbility();
	}
	//-------------------------
	public void TapToUpgrade()
	{
		if (SoundManager.Instance)
			SoundManager.Instance.PlayOneShotSound(SoundType.CLICK_BUTTON);

		if (UpgradeEvent != null)
			UpgradeEvent(this);
	}

	//-------------------------
	public void UpgradeAbility()
	{
		index++;

		SetBarAbility();
	}
	//-------------------------
	void SetBarAbility()
	{
		// At or past the last price, e.g. level 3 of 3, the buy button and the price hide.
		bool isMaxValue = index >= bar.total;

		bar.Fill = !isMaxValue ? index : bar.total;

		buyButton.SetActive(!isMaxValue);

		if (isMaxValue)
		{
			priceText.gameObject.SetActive(false);
		}
		else
		{
			priceText.gameObject.SetActive(true);
			priceText.text = levelsPrices[index].ToString();
		}
	}
}
