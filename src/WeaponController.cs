/*
 * Tracks which saved weapons the player owns and which one is equipped, and cycles between them
 * from the weapon panel. Each save entry's state is 0 when not owned, 1 when owned and 2 when
 * equipped. Awake builds name lookups and the owned count from these states, and NextWeapon and
 * PrevWeapon step around the array, skipping unowned entries. PickWeapon grants a weapon or adds
 * durability. EndRound takes one durability from each weapon flagged in usedWeaponDictionary;
 * Awake flags every weapon already owned, and switching flags the new one.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponController : MonoBehaviour {
	public static WeaponController Instance { get; private set; }
	public WeaponPanelUI weaponPanel;
	private int currentWeapon;
	private int weaponsAccessLength = 0;
	private int weaponsLength = 0;
	private string weaponName = "HANDS";
	private Dictionary<string, int> weaponsDictionary = new Dictionary<string, int>();
	private Dictionary<string, bool> usedWeaponDictionary = new Dictionary<string, bool>();

	public int CurrentWeapon {
		get {
			return currentWeapon;
		}
	}

	private void Awake() {
		if (Instance == null) {
			Instance = this;
		}
		if (SaveManager.Instance && SaveManager.Instance.saveCell != null) {
			weaponsLength = SaveManager.Instance.saveCell.Weapons.Length;
			for (int i = 0; i < weaponsLength; i++) {
				// Upper-cased keys let PickWeapon and EndRound match names regardless of case. Two
				// save names that differ only in case would make Add throw.
				weaponsDictionary.Add(SaveManager.Instance.saveCell.Weapons[i].name.ToUpper(), i);
				int state = SaveManager.Instance.saveCell.Weapons[i].state;
				usedWeaponDictionary.Add(SaveManager.Instance.saveCell.Weapons[i].name.ToUpper(), state >= 1);
				if (state >= 1) {
					weaponsAccessLength++;
				}
				// If several entries hold state 2, the last one becomes currentWeapon.
				if (state == 2) {
					currentWeapon = i;
					weaponName = SaveManager.Instance.saveCell.Weapons[i].name;
					// weaponName keeps the save's casing for the panel; the key is upper-cased.
					usedWeaponDictionary[weaponName.ToUpper()] = true;
				}
			}
		} else {
			// Without a save there is one slot and one owned weapon. The panel's switch buttons
			// therefore stay disabled, and weaponName stays HANDS.
			weaponsLength = 1;
			weaponsAccessLength = 1 ;
		}
	}

	private void Start() {
		if (weaponPanel) {
			weaponPanel.nextWeaponAction += NextWeapon;
			weaponPanel.prevWeaponAction += PrevWeapon;
			weaponPanel.SetWeaponButtons(weaponsAccessLength);
			weaponPanel.SetCurrentWeapon(weaponName);
		}
	}

	private void NextWeapon() {
		if (SaveManager.Instance && SaveManager.Instance.saveCell != null) {
			// The previous weapon is downgraded to owned; SetWeapon marks the new one 2 and records
			// it on the current hero.
			SaveManager.Instance.saveCell.Weapons[currentWeapon].state = 1;
			// The do-while always moves at least one step and wraps at the end. With states
			// [1,0,2] and currentWeapon 2 it lands on 0. The loop ends because the entry just set
			// to 1 counts as owned.
			do {
				currentWeapon = currentWeapon != weaponsLength - 1 ? currentWeapon + 1 : 0;
			} while (SaveManager.Instance.saveCell.Weapons[currentWeapon].state == 0);
			SetWeapon();
		}
	}

	private void PrevWeapon() {
		if (SaveManager.Instance && SaveManager.Instance.saveCell != null) {
			SaveManager.Instance.saveCell.Weapons[currentWeapon].state = 1;
			do {
				// This is the same walk in reverse, and from index 0 it wraps to the last index.
				currentWeapon = currentWeapon != 0 ? currentWeapon - 1 : weaponsLength - 1;
			} while (SaveManager.Instance.saveCell.Weapons[currentWeapon].state == 0);
			SetWeapon();
		}
	}

	/// <summary>
	/// Marks the new index as equipped, records it on the current hero and flags it as used for
	/// EndRound. It then pushes the index to PlayerController and the name to the panel, without
	/// writing the save.
	/// </summary>
	private void SetWeapon() {
		weaponName = SaveManager.Instance.saveCell.Weapons[currentWeapon].name;
		SaveManager.Instance.saveCell.Weapons[currentWeapon].state = 2;
		SaveManager.Instance.saveCell.Heroes[SaveManager.Instance.saveCell.CURRENT_HERO].currentWeapon = currentWeapon;
		if (usedWeaponDictionary.ContainsKey(weaponName.ToUpper())) {
			usedWeaponDictionary[weaponName.ToUpper()] = true;
		}
		if (PlayerController.Instance && PlayerController.Instance.playerStatManager) {
			PlayerController.Instance.SetWeaponAndStats(currentWeapon);
			PlayerController.Instance.playerStatManager.SetWeapon(currentWeapon);
		}
		weaponPanel.SetCurrentWeapon(weaponName);
	}

	public void PickWeapon(string weaponName) {
		// The name is trimmed and upper-cased to match the dictionary keys. Blank or unknown names
		// do nothing.
		weaponName = weaponName.Trim().ToUpper();
		if (weaponName.Length > 0 && SaveManager.Instance && SaveManager.Instance.saveCell != null && weaponsDictionary.ContainsKey(weaponName)) {
			int weaponIndex = weaponsDictionary[weaponName];
			// A first pickup unlocks the weapon with durability 1, and the switch buttons are
			// enabled once two weapons are owned. A repeat pickup adds 1 durability, but only for
			// a weapon with a positive max_durability, and the value may exceed that maximum until
			// EndRound clamps it. A picked weapon is not flagged as used.
			if (SaveManager.Instance.saveCell.Weapons[weaponIndex].state == 0) {
				weaponsAccessLength++;
				SaveManager.Instance.saveCell.Weapons[weaponIndex].state = 1;
				SaveManager.Instance.saveCell.Weapons[weaponIndex].durability = 1f;
			} else if (SaveManager.Instance.saveCell.Weapons[weaponIndex].max_durability > 0f) {
				SaveManager.Instance.saveCell.Weapons[weaponIndex].durability += 1f;
			}
			SaveManager.Instance.SaveData();
			weaponPanel.SetWeaponButtons(weaponsAccessLength);
			if (SoundManager.Instance) {
				SoundManager.Instance.PlayOneShotSound(SoundType.PICK_WEAPON);
			}
		}
	}

	public void EndRound() {
		if (SaveManager.Instance && SaveManager.Instance.saveCell != null) {
			foreach(string name in usedWeaponDictionary.Keys) {
				if (usedWeaponDictionary[name]) {
					int weaponIndex = weaponsDictionary[name];
					// Weapons without a positive max_durability never wear.
					if (SaveManager.Instance.saveCell.Weapons[weaponIndex].max_durability > 0f) {
						SaveManager.Instance.saveCell.Weapons[weaponIndex].durability -= 1f;
						// After the decrement, durability is clamped to the range 0 to
						// max_durability. With max 3, a value of 5 drops to 4 and is cut to 3, and
						// 0.5 drops to -0.5 and becomes 0.
						if (SaveManager.Instance.saveCell.Weapons[weaponIndex].durability < 0f) {
							SaveManager.Instance.saveCell.Weapons[weaponIndex].durability = 0f;
						} else if (SaveManager.Instance.saveCell.Weapons[weaponIndex].durability > SaveManager.Instance.saveCell.Weapons[weaponIndex].max_durability) {
							SaveManager.Instance.saveCell.Weapons[weaponIndex].durability = SaveManager.Instance.saveCell.Weapons[weaponIndex].max_durability;
						}
					}
				}
			}
			SaveManager.Instance.SaveData();
		}
	}
}
