/*
 * Fills the boss label once on Awake with an entry from bossesNames, or keeps the default when
 * none is usable.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossNameUI : MonoBehaviour
{
	public Text BossNameText = null;

	private void Awake()
	{
		if (BossNameText)
		{
			string text = "BOSS";
			if (BotsStatsLoader.Instance != null && BotsStatsLoader.Instance.bossesNames.Count > 0)
			{
				text = BotsStatsLoader.Instance.bossesNames.RandomItem<string>();
				// Entries that are empty or only whitespace fall back to the default too.
				if (text.Trim().Length == 0)
				{
					text = "BOSS";
				}
			}
			BossNameText.text = text;
		}
	}
}
