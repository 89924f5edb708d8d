/*
 * Drives timed boosters bought as totems. Each UI item shows the remaining time of one totem slot
 * in the save, and a named booster is applied while its saved time is positive. StartGame runs
 * from Awake and on each round start. It maps items to save slots, shows the items, re-applies
 * boosters that still have time and starts CheckTotems, which ticks the times down every
 * checkingTime seconds and saves every ten. Shop purchases call SetTotem, pausing and opening the
 * shop save, a round stop only halts the ticking, and death also zeroes all running totems.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TotemsController : MonoBehaviour {
	public TotemItem[] Items;
	public TotemShop TotemShopController;
	public MenuManager MenuController;
	public PlayerController PlayerController;
	public Boost[] PlayerBoosters;
	[Range(0.1f, 5.0f)]
	public float checkingTime = 1f;
	private int[] totemsNums;
	private Coroutine checkCoroutine;
	private YieldInstruction yi = new WaitForSeconds(1f);

	private Dictionary<string, Boost> boostersDictionary = new Dictionary<string, Boost>();

	private void Awake() {
		// Boosters are keyed by totemName, so two boosters with the same name would make
		// Dictionary.Add throw.
		for (int i = 0; i < PlayerBoosters.Length; i++) {
			boostersDictionary.Add(PlayerBoosters[i].totemName, PlayerBoosters[i]);
		}

		if (MenuController) {
			MenuController.pauseAction += Pause;
			MenuController.openShopAction += Pause;
		}

		if (PlayerController) {
			PlayerController.playerDeadAction += PlayerDead;
			PlayerController.startRoundAction += StartGame;
			PlayerController.stopRoundAction += StopGame;
		}

		if (TotemShopController) {
			TotemShopController.buyTotemAction += SetTotem;
		}

		for (int i = 0; i < Items.Length; i++) {
			Items[i].SetActive(false);
		}

		StartGame();
	}

	private void StartGame() {
		// The wait is rebuilt here, so a changed checkingTime takes effect at the next round
		// start.
		yi = new WaitForSeconds(checkingTime);
		int length = Items.Length;
		totemsNums = new int[length];
		
		if (TotemShopController) {
			for (int i = 0; i < totemsNums.Length; i++) {
				// totemsNums maps each UI item to its slot in saveCell.Totems. Items missing from
				// the shop dictionary get int.MaxValue, past every slot, so they stay hidden.
				if (TotemShopController.totemsSaveCellDict.ContainsKey(Items[i].TotemName)) {
					totemsNums[i] = TotemShopController.totemsSaveCellDict[Items[i].TotemName];
				} else {
					totemsNums[i] = int.MaxValue;
				}
			}
		}
		if (length > 0) {
			// Without a save cell every item stays hidden. saveLength is then 0, which fails the
			// slot test below before the save array is touched.
			bool isEnable = SaveManager.Instance && SaveManager.Instance.saveCell != null;
			for (int i = 0; i < length; i++) {
				Items[i].SetActive(isEnable && totemsNums[i] != int.MaxValue);
			}
			if (PlayerController && PlayerController.personController) {
				int saveLength = !isEnable ? 0 : SaveManager.Instance.saveCell.Totems.Length;
				for (int i = 0; i < totemsNums.Length; i++) {
					// The test saveLength > totemsNums[i] rejects the int.MaxValue marker as well
					// as indices past the end of the save array.
					if (saveLength > totemsNums[i] && SaveManager.Instance.saveCell.Totems[totemsNums[i]].time > 0f) {
						SetTotem(SaveManager.Instance.saveCell.Totems[totemsNums[i]].totem);
					}
				}
				if (isEnable) {
					if (checkCoroutine != null) {
						StopCoroutine(checkCoroutine);
					}
					checkCoroutine = StartCoroutine(CheckTotems());
				}
			}
		}
	}

	/// <summary>
	/// Init is called on the matching booster, and then its timer is copied from the first save
	/// entry with the same totem name. A name with no booster does nothing, and with no matching
	/// entry the timer keeps whatever Init set.
	/// </summary>
	private void SetTotem(string totemName) {
		if (boostersDictionary.ContainsKey(totemName)) {
			boostersDictionary[totemName].Init();
			int length = SaveManager.Instance.saveCell.Totems.Length;
			for (int i = 0; i < length; i++) {
				if (SaveManager.Instance.saveCell.Totems[i].totem.Equals(totemName)) {
					boostersDictionary[totemName].currentTimer = SaveManager.Instance.saveCell.Totems[i].time;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Ending a round keeps the remaining totem time in the save and only stops the countdown.
	/// </summary>
	private void StopGame() {
		DeactivateTotems(false);
	}

	private void PlayerDead() {
		DeactivateTotems(true);
	}

	private void DeactivateTotems(bool isDeprived) {
		int length = SaveManager.Instance.saveCell.Totems.Length;
		for (int i = 0; i < totemsNums.Length; i++) {
			if (length > totemsNums[i] && SaveManager.Instance.saveCell.Totems[totemsNums[i]].time > 0f) {
				string totemName = SaveManager.Instance.saveCell.Totems[totemsNums[i]].totem;
				// On death each running totem's booster is switched off and its time set to 0, so
				// the next StartGame does not restore it.
				if (isDeprived) {
					if (boostersDictionary.ContainsKey(totemName)) {
						boostersDictionary[totemName].DeactivateBoost();
					}
					SaveManager.Instance.saveCell.Totems[totemsNums[i]].time = 0f;
				}
			}
		}
		if (checkCoroutine != null) {
			StopCoroutine(checkCoroutine);
			checkCoroutine = null;
		}
		// The save is written in both cases, so the kept or zeroed times persist.
		SaveManager.Instance.SaveData();
	}

	private void Pause() {
		Pause(true);
	}

	/// <summary>
	/// Only a true argument saves. The parameterless overload, which the menu actions call, passes
	/// true.
	/// </summary>
	private void Pause(bool isPause) {
		if (isPause && SaveManager.Instance) {
			SaveManager.Instance.SaveData();
		}
	}

	private IEnumerator CheckTotems() {
		int num = 0;
		float startSeconds = 0f;
		float secondsForSaving = 10f;
		// The save array length is read once, when the coroutine starts.
		int length = SaveManager.Instance.saveCell.Totems.Length;
		while (true) {
			yield return yi;
			for (int i = 0; i < Items.Length; i++) {
				num = totemsNums[i];
				if (length > num) {
					if (SaveManager.Instance.saveCell.Totems[num].time > 0f) {
						if (boostersDictionary.ContainsKey(SaveManager.Instance.saveCell.Totems[num].totem)) {
							boostersDictionary[SaveManager.Instance.saveCell.Totems[num].totem].CheckBoost(checkingTime);
						}
						// Time can drop below zero on the last tick: 0.5 left with checkingTime 1
						// becomes -0.5, which the > 0 tests treat as expired.
						SaveManager.Instance.saveCell.Totems[num].time -= checkingTime;
					}
					// Items are refreshed on every tick, expired ones included, so they show the
					// final time.
					Items[i].SetTotemTime(SaveManager.Instance.saveCell.Totems[num].time, SaveManager.Instance.saveCell.Totems[num].maxTime);
				}
			}
			startSeconds += checkingTime;
			// With checkingTime 1 this saves every 10 ticks. With 3 it saves on the fourth tick,
			// at 12 seconds.
			if (startSeconds >= secondsForSaving) {
				startSeconds = 0f;
				SaveManager.Instance.SaveData();
			}
		}
	}
}
