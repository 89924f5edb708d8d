/*
 * Shows the equipped weapon's icon and forwards next and previous clicks through two actions that
 * a controller subscribes to. Icons are looked up by trimmed, upper-cased name in the dictionary
 * that PrepareData builds from weaponArray.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponPanelUI : MonoBehaviour {
	public GameObject weaponPanel;
	public Button nextWeaponButton;
	public Button prevWeaponButton;
	public Image weaponImage;
	public WeaponSprite[] weaponArray;
	public System.Action nextWeaponAction;
	public System.Action prevWeaponAction;
	private Dictionary<string, Sprite> weaponDictionary = new Dictionary<string, Sprite>();

	private void Awake() {
		PrepareData();
		if (nextWeaponButton) {
			nextWeaponButton.onClick.AddListener(NextWeaponClick);
		}
		if (prevWeaponButton) {
			prevWeaponButton.onClick.AddListener(PrevWeaponClick);
		}
    }

	private void Start() {

	}

	private void PrepareData() {
		// Clearing first lets PrepareData run again without duplicate keys. Two entries with the
		// same normalized name would still make Add throw.
		weaponDictionary.Clear();
		for (int i = 0; i < weaponArray.Length; i++) {
			weaponDictionary.Add(weaponArray[i].name.Trim().ToUpper(), weaponArray[i].icon);
		}
	}

	public void SetCurrentWeapon(string weaponName) {
		// The dictionary is rebuilt here if it is empty, as it would be if this runs before Awake.
		if (weaponDictionary.Count == 0) {
			PrepareData();
		}
		// The name is only upper-cased, not trimmed like the keys. An unknown name or a null icon
		// leaves the current sprite in place.
		weaponName = weaponName.ToUpper();
		if (weaponDictionary.ContainsKey(weaponName) && weaponImage && weaponDictionary[weaponName] != null) {
			weaponImage.sprite = weaponDictionary[weaponName];
		}
	}

	public void SetWeaponButtons(int activeWeapons) {
		// Switching needs at least two owned weapons, so with one or none both buttons are
		// disabled.
		bool isActive = activeWeapons > 1;
		if (nextWeaponButton) {
			nextWeaponButton.interactable = isActive;
		}
		if (prevWeaponButton) {
			prevWeaponButton.interactable = isActive;
		}
	}

	private void NextWeaponClick() {
		if (nextWeaponAction != null) {
			nextWeaponAction();
		}
	}

	private void PrevWeaponClick() {
		if (prevWeaponAction != null) {
			prevWeaponAction();
		}
	}
}
