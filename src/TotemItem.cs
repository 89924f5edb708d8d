/*
 * A boost timer display that hides itself in `Awake`. `SetTotemTime` writes the time as a whole
 * number, fills `BoostSlider` by time over `maxTime`, and hides the item once time reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class TotemItem : MonoBehaviour
{
	public string TotemName = string.Empty;
	public Image BoostSlider;
	public Text BoostText;

	void Awake()
	{
		gameObject.SetActive(false);
	}

	public void SetTotemTime(float time, float maxTime)
	{
		if (BoostText)
			BoostText.text = time.ToString("#0");

		// A `maxTime` of zero or less leaves the fill unchanged, which avoids dividing by zero.
		if (BoostSlider && maxTime > 0)
		{
			BoostSlider.fillAmount = time / maxTime;
		}

		SetActive(time > 0);
	}

	public void SetActive(bool isActive)
	{
		gameObject.SetActive(isActive);
	}
}
