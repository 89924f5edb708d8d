/*
 * Writes end-of-run statistics into labels with fixed suffixes. The four-argument overload also
 * sets the reward, then calls the three-argument overload.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecordsPanel : MonoBehaviour
{
	public Text distanceText = null;

	public Text killedText = null;

	public Text spawnedText = null;

	public Text rewardText = null;

	public void Set(int meters, int killedAnaimals, int spawnedAnimals)
	{
		// Example: 120 shows as "120 meters".
		distanceText.text = meters + " meters";
		killedText.text = killedAnaimals + " defeated";
		spawnedText.text = spawnedAnimals + " allies";
	}

	public void Set(int meters, int killedAnaimals, int spawnedAnimals, int reward)
	{
		rewardText.text = reward.ToString();
		Set(meters, killedAnaimals, spawnedAnimals);
	}
}
