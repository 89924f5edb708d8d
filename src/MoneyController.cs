/*
 * Holds the coin balance as a singleton that is loaded from the save cell in Awake. Every later
 * change goes through AddMoney: it applies a signed delta, clamps the result at 0, writes and
 * saves the balance, then raises addMoneyEvent. BuyItem spends only when the price fits, and
 * otherwise raises noMoneyEvent.
 */
using System;
using UnityEngine;

public class MoneyController : MonoBehaviour {
	// Singleton
	public static MoneyController Instance { get; private set; }	
	public Action<int> addMoneyEvent;
	public Action noMoneyEvent;
	private int money;
	public int Money
	{
		get
		{
			return money;
		}
	}

	[HideInInspector]
	public int PaidVersionStartMoney;

	private void Awake()
	{
		Instance = this;
		if(SaveManager.Instance) {
			money = SaveManager.Instance.saveCell.MONEY;
		}
		_DevToDev.OnAddMoney += AddMoney;
	}

	private void OnDestroy() {
		_DevToDev.OnAddMoney -= AddMoney;
	}

	//if I need add or remove money
	public void AddMoney(int add)
	{
		money += add;
		
		if (money < 0) {
			money = 0;
		}
		if (SaveManager.Instance) {
			SaveManager.Instance.saveCell.MONEY = money;
			SaveManager.Instance.SaveData();
		}
		if(addMoneyEvent != null) {
			addMoneyEvent(money);
		}
	}

	public bool BuyItem(int price)
	{
		// A price equal to the balance succeeds and leaves 0. For example, a price of 30 with a
		// balance of 20 fails.
		if (price > money) {
			if(noMoneyEvent != null) {
				noMoneyEvent();
			}
			return false;
		}
		AddMoney(-price);
		return true;
	}


	//for test
	public void ClearMoney() {
		AddMoney(-money);
	}
}
