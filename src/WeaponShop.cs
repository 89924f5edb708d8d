/*
 * Weapon shop combining weapon rows from a cloud sheet with the saved weapon records and shop item
 * panels, all keyed by the row's position. Init copies each row's name and durability into the
 * save, works out which weapons count as bought and which is current, wires shop items to
 * BuyWeapon and refreshes. Saved state 0, 1 and 2 read as not owned, owned and selected; OpenShop
 * drops worn-out weapons back to 0 and redraws each item. Purchases go through MoneyController,
 * after which SetNewWeapon makes the weapon current in the save and raises ChangeItemAction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AnalyticsPack;

public class WeaponShop : Shop
{
	public WeaponPrefabs[] weapons;
	public WeaponShopItem[] shopItems;


	Dictionary<string, WeaponPrefabs> modelsDictionary = new Dictionary<string, WeaponPrefabs>();
	Dictionary<int, WeaponShopItem> itemsDictionary = new Dictionary<int, WeaponShopItem>();

	[Header("Prefabs:")]
	public ShopItemPanel shopItemPrefab;
	public RenderTexture exampleTexture;

	int maxValue = 10;
	/// <summary>
	/// Cloud rows keyed 0, 1, 2 and so on in sheet order; this is the same index used for the save
	/// cell's Weapons and for the shop items' weaponID.
	/// </summary>
	public Dictionary<int, WeaponsCloudData> weaponsDictionary = new Dictionary<int, WeaponsCloudData>();

	private int currentWeaponID = 0;


	//-------------------------
	public override void Init()
	{
		if (SheetsManager.Instance && SheetsManager.Instance.sheetsList)
			sheetName = SheetsManager.Instance.sheetsList.WeaponsSheet;
		else 
			sheetName = "weapons";

		if (weapons.Length > 0)
		{
			foreach (var weapon in weapons)
			{
				modelsDictionary.Add(weapon.name, weapon);
			}
		}
			
		var gameData = CloudBalance.ReadSheet<WeaponsCloudData>(CloudBalance.CloudBalanceId, sheetName);
		if (gameData != null && gameData.Length > 0)
		{
			// Without SaveManager and its save cell no rows are loaded, so the shop stays empty.
			if (SaveManager.Instance && SaveManager.Instance.saveCell)
			{
				float maxDamage = 0f;
				float maxStamina = 0f;

				int counter = 0;

				if (SaveManager.Instance.saveCell.Weapons == null || SaveManager.Instance.saveCell.Weapons.Length == 0)
				{
					// The save array is created only when it is empty; otherwise it must already
					// hold a record for each row.
					SaveManager.Instance.SetWeapons(gameData.Length);
				}

				foreach (var data in gameData)
				{
					weaponsDictionary.Add(counter, data);

					if (maxDamage < data.shopDamage)
						maxDamage = data.shopDamage;

					if (maxStamina < data.shopMobility)
						maxStamina = data.shopMobility;

					int weaponState = SaveManager.Instance.saveCell.Weapons[counter].state;

					SaveManager.Instance.saveCell.Weapons[counter].name = data.name;
					SaveManager.Instance.saveCell.Weapons[counter].max_durability = data.durability;

					// A weapon counts as owned only with state 1 or 2 and either durability left
					// or no durability limit (max_durability 0); e.g. state 1 with 0 of 50
					// durability is not owned.
					data.isBought = weaponState >= 1 && (SaveManager.Instance.saveCell.Weapons[counter].durability > 0f || SaveManager.Instance.saveCell.Weapons[counter].max_durability == 0f);

					if (weaponState == 2)
					{
						// A later state-2 record overrides an earlier one.
						currentWeaponID = counter;

						SaveManager.Instance.saveCell.Heroes[SaveManager.Instance.saveCell.CURRENT_HERO].currentWeapon = currentWeaponID;
					}

					counter++;
				}

				for (int i = 0; i < shopItems.Length; i++)
				{
					// Items whose weaponID has no row are not registered and get no click handler.
					if (weaponsDictionary.ContainsKey(shopItems[i].weaponID))
					{
						itemsDictionary.Add(shopItems[i].weaponID, shopItems[i]);

						shopItems[i].clickToButtonAction += BuyWeapon;
					}
				}

				OpenShop();
			}
		}
	}

	//*************************
	//BUY WEAPON
	//*************************
	public void BuyWeapon(int weaponID)
	{
		// Valid IDs are the row positions 0 to count-1; any other ID is ignored.
		if (weaponID >= 0 && weaponID < weaponsDictionary.Count)
		{
			if (SaveManager.Instance)
			{
				if (weaponsDictionary[weaponID].isBought)
				{
					SetNewWeapon(weaponID);

					if (itemsDictionary.ContainsKey(weaponID))
					{
						itemsDictionary[weaponID].SetChanged();
						OpenShop();
					}
				}
				else
				{
					if (MoneyController.Instance.BuyItem(weaponsDictionary[weaponID].price))
					{
						weaponsDictionary[weaponID].isBought = true;
						// Refills durability on the cloud row, and in the save only when the
						// weapon has a limit.
						weaponsDictionary[weaponID].durability = weaponsDictionary[weaponID].max_durability;
						if (itemsDictionary.ContainsKey(weaponID))
							itemsDictionary[weaponID].SetChanged();

						if (SaveManager.Instance && SaveManager.Instance.saveCell)
						{
							if (SaveManager.Instance.saveCell.Weapons[weaponID].max_durability > 0f)
								SaveManager.Instance.saveCell.Weapons[weaponID].durability =
									SaveManager.Instance.saveCell.Weapons[weaponID].max_durability;
						}

						SetNewWeapon(weaponID);

						if (AdsManager.Instance)
							AdsManager.Instance.Show("missiontrigger1");

						if (SoundManager.Instance)
							SoundManager.Instance.PlayOneShotSound(SoundType.BUY_ITEM);

						// Reports 2 and the 1-based weapon number.
						Analytics.Instance.events.BuyItem(2, weaponID + 1);

						OpenShop();
					}
				}
			}
		}
	}

	//*************************
	//BUY WEAPON ON TUTORIAL'S END
	//*************************
	public void BuyWeapon(string weaponName)
	{
		// counter ends at the matched row's position, which equals its key because keys were added
		// in order from 0.
		int counter = 0;
		bool isElement = false;
		foreach (var data in weaponsDictionary.Values)
		{
			if (data.name.Equals(weaponName))
			{
				isElement = true;
				break;
			}

			counter++;
		}

		if (isElement && counter < SaveManager.Instance.saveCell.Weapons.Length)
		{
			BuyWeapon(counter);
		}
	}
	//-------------------------
	public override void OpenShop()
	{
		base.OpenShop();

		if (SaveManager.Instance && SaveManager.Instance.saveCell)
		{
			int weaponCounter = SaveManager.Instance.saveCell.Weapons.Length;
			for (int i = 0; i < weaponCounter; i++)
			{
				// A limited weapon with no durability left loses ownership; if it was selected,
				// weapon 0 becomes current.
				if (SaveManager.Instance.saveCell.Weapons[i].durability == 0 && SaveManager.Instance.saveCell.Weapons[i].max_durability > 0)
				{
					if (SaveManager.Instance.saveCell.Weapons[i].state == 2)
					{
						SaveManager.Instance.SetCurrentWeapon(0);
					}

					SaveManager.Instance.saveCell.Weapons[i].state = 0;
				}
			}

			SaveManager.Instance.SaveData();
		}
		
		foreach (var item in itemsDictionary.Values)
        {
            if (item)
            {
				var weaponState = SaveManager.Instance.saveCell.Weapons[item.weaponID].state;

				if (weaponState == 2)
				{
					item.SetChanged();
				}
				else
				{
					// Unselected items show BOUGHTED or their price.
					item.SetItem(weaponState >= 1, weaponsDictionary[item.weaponID].price);
				}
            }
        }
	}

	//-------------------------
	private void SetNewWeapon(int weaponID)
	{
		if (SaveManager.Instance )
			SaveManager.Instance.SetCurrentWeapon(weaponID);

		currentWeaponID = weaponID;

		if (ChangeItemAction != null)
			ChangeItemAction(currentWeaponID);
	}

	//-------------------------
	public bool GetWeaponStats(int weaponID, ref float[] damageArray, ref float[] staminaArray)
	{
		// Unknown IDs return false and leave both arrays as they were passed in.
		if (weaponsDictionary.ContainsKey(weaponID))
		{
			damageArray = new float[]
			{
				weaponsDictionary[weaponID].firstAttack,
				weaponsDictionary[weaponID].secondAttack,
				weaponsDictionary[weaponID].thirdAttack
			};

			staminaArray = new float[]
			{
				weaponsDictionary[weaponID].firstAttackEndurance,
				weaponsDictionary[weaponID].secondAttackEndurance,
				weaponsDictionary[weaponID].thirdAttackEndurance
			};

			return true;
		}

		return false;
	}
}
