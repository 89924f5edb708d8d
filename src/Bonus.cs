/*
 * Credits a pickup's reward at most once when AddBonus runs. Gold goes to the money controller,
 * and a health potion or named bonus goes to the bonus counter, each with a two-second event
 * message. It then tells its owning chest it was emptied, plays the add effect and destroys
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bonus : MonoBehaviour 
{
	[HideInInspector] public Chest chest = null; 

	[Header("Bonus name [optional, for type NONE]:")]
	public string bonusName;
	public int value = 1;

	[Header("Type:")]
	public PrizeType prizeType = PrizeType.NONE;

	/// <summary>
	/// Stops a repeat call in the same frame, before Destroy takes effect, from crediting twice.
	/// </summary>
	bool isCollected = false;

	/// <summary>
	/// Change values if need
	/// </summary>
	public void SetValue(int val) { value = val >= 1 ? val : 1; }

	public void AddBonus()
	{
		if (isCollected == false)
		{
			switch (prizeType)
			{
				case PrizeType.GOLD :
					if (MoneyController.Instance != null)
					{
						if (SoundManager.Instance) SoundManager.Instance.PlayOneShotSound(SoundType.MONEY);

						MoneyController.Instance.AddMoney(value);
						if (GameIntreface.Instance) GameIntreface.Instance.SetEventText ("+" + value + " ingots", 2);
					}
				break;

				case PrizeType.HEALTH_POTION :
					if (BonusCounter.Instance != null)
					{
						BonusCounter.Instance.AddBonus(PrizeType.HEALTH_POTION);
						if (GameIntreface.Instance) GameIntreface.Instance.SetEventText ("+1 HEALTH POTION", 2);
					}
				break;

				case PrizeType.NONE :
					// With type NONE and an empty name nothing is credited, yet the bonus is still
					// marked collected and destroyed.
					if (bonusName.Length > 0 && BonusCounter.Instance != null)
					{
						BonusCounter.Instance.AddBonus(bonusName);
						if (GameIntreface.Instance) GameIntreface.Instance.SetEventText ("+1 " + bonusName, 2);
					}
				break;
			}

			isCollected = true;

			if (chest != null) chest.TakeFromChest ();

			// NONE has no effect of its own, so the gold effect is used.
			if (BonusCounter.Instance) BonusCounter.Instance.UseAddBonusEffect(prizeType != PrizeType.NONE ? prizeType : PrizeType.GOLD, transform.position);
			Destroy(gameObject);
		}
	}
}
