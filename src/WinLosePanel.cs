/*
 * Sets up one shared result panel as a win or a lose screen by changing the header sprite and text
 * and showing or hiding the labels and buttons. Win shows only the menu button. Lose shows
 * continue and ads, hides menu and the purchase button, and sets the price label from the totem
 * shop's RESSURRECTION entry. BuyRessurrection passes that same entry's price, cast to int, to
 * MenuManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinLosePanel : MonoBehaviour
{
	public Text HealthPotionText = null;

	public Text MoneyText = null;

	public Button ButtonAds = null;

	public Button ButtonAmazon = null;

	public Text AmazonPriceText = null;

	public TotemShop TotemShopController = null;

	public Button ButtonContinue = null;

	public Button ButtonMenu = null;

	[Header("Header :")]
	public Image HeaderImage = null;

	public Sprite WinSprite = null;

	public Sprite LoseSprite = null;

	public Text HeaderText = null;

	public Text DescText = null;

	public void SetWinPanel(int money = 0)
	{
		if (HeaderImage && WinSprite)
		{
			HeaderImage.sprite = WinSprite;
		}
		if (HeaderText)
		{
			HeaderText.text = "WIN";
		}
		if (HealthPotionText)
		{
			HealthPotionText.gameObject.SetActive(value: false);
		}
		if (MoneyText)
		{
			MoneyText.gameObject.SetActive(value: true);
			// Example: 50 shows "+50"; zero or a negative value shows "0".
			MoneyText.text = ((money <= 0) ? "0" : ("+" + money));
		}
		if (DescText)
		{
			DescText.text = string.Empty;
		}
		if (ButtonContinue)
		{
			ButtonContinue.gameObject.SetActive(value: false);
		}
		if (ButtonMenu)
		{
			ButtonMenu.gameObject.SetActive(value: true);
		}
		if (ButtonAds)
		{
			ButtonAds.gameObject.SetActive(value: false);
		}
		if (ButtonAmazon)
		{
			ButtonAmazon.gameObject.SetActive(value: false);
		}
	}

	public void SetLosePanel(int healthPotion = 0, int money = 0)
	{
		if (HeaderImage && LoseSprite)
		{
			HeaderImage.sprite = LoseSprite;
		}
		if (HeaderText)
		{
			HeaderText.text = "YOUR GAME IS OVER";
		}
		if (HealthPotionText)
		{
			HealthPotionText.gameObject.SetActive(value: true);
			// Example: 2 shows "-2"; zero or a negative value shows "0".
			HealthPotionText.text = ((healthPotion <= 0) ? "0" : ("-" + healthPotion));
		}

		if (MoneyText)
		{
			MoneyText.gameObject.SetActive(value: true);
			MoneyText.text = ((money <= 0) ? "0" : (string.Empty + money));
		}
		if (DescText)
		{
			DescText.text = "You can turn to life, but there will be no stuff with you.";
		}
		if (ButtonContinue)
		{
			ButtonContinue.gameObject.SetActive(value: true);
		}
		if (ButtonMenu)
		{
			ButtonMenu.gameObject.SetActive(value: false);
		}
		if (ButtonAds)
		{
			ButtonAds.gameObject.SetActive(value: true);
		}
		if (ButtonAmazon)
		{
			ButtonAmazon.gameObject.SetActive(value: false);
		}
		// The (bool) casts use Unity's object check, so destroyed components count as missing.
		if ((bool)AmazonPriceText && (bool)TotemShopController && TotemShopController.totemsDict.ContainsKey("RESSURRECTION"))
		{
			// The "#0" format rounds to a whole number, so 4.99 shows as 5.
			AmazonPriceText.text = TotemShopController.totemsDict["RESSURRECTION"].amazon.ToString("#0");
		}
	}

	public void BuyRessurrection()
	{
		if ((bool)MenuManager.Instance && (bool)TotemShopController && TotemShopController.totemsDict.ContainsKey("RESSURRECTION"))
		{
			// The int cast drops any fraction, so 4.99 is passed as 4.
			MenuManager.Instance.BuyRessurrrection((int)TotemShopController.totemsDict["RESSURRECTION"].amazon);
		}
	}
}
