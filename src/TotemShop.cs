/*
 * Totem shop linking totem buttons, saved totem timers and totem rows from a cloud sheet, all
 * matched by totem name. Init maps saved totems to their indices and sets each button's active
 * state and fill from the saved time. It then subscribes the buttons to gold purchases and copies
 * each row's time and value into the save. Buying, by gold or by reward, refills the saved time to
 * its maximum, saves, updates the button and raises buyTotemAction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TotemShop : Shop
{
    public Totem[] Totems;

    public Dictionary<string, TotemCloudData> totemsDict = new Dictionary<string, TotemCloudData>();
    private Dictionary<string, Totem> totemsButtonDict = new Dictionary<string, Totem>();
    /// <summary>
    /// Maps a totem name to its index in the save cell's Totems array.
    /// </summary>
    public Dictionary<string, int> totemsSaveCellDict = new Dictionary<string, int>();

    public Action<string> buyTotemAction;
    //-------------------------
    public override void Init()
    {
        if (SheetsManager.Instance && SheetsManager.Instance.sheetsList)
            sheetName = SheetsManager.Instance.sheetsList.TotemsSheet;
        else
            sheetName = "totems";

        if (SaveManager.Instance && SaveManager.Instance.saveCell)
        {
            for (int i = 0; i < SaveManager.Instance.saveCell.Totems.Length; i++)
            {
                // Add throws if two saved totems share a name.
                totemsSaveCellDict.Add(SaveManager.Instance.saveCell.Totems[i].totem, i);
            }
        }


        for (int i = 0; i < Totems.Length; i++)
        {
            // Totems with an empty name get no button entry and are not initialised.
            if (Totems[i].TotemName.Length > 0)
            {
                totemsButtonDict.Add(Totems[i].TotemName, Totems[i]);

                bool isActive = false;
                float cooldown = 0f;

                if (totemsSaveCellDict.ContainsKey(Totems[i].TotemName))
                {
                    int totemCellID = totemsSaveCellDict[Totems[i].TotemName];

                    isActive = SaveManager.Instance.saveCell.Totems[totemCellID].time > 0;
                    // Fill is remaining time over maximum time, e.g. 30 of 120 gives 0.25; this
                    // uses the saved maxTime before the cloud values below replace it.
                    cooldown = SaveManager.Instance.saveCell.Totems[totemCellID].time / SaveManager.Instance.saveCell.Totems[totemCellID].maxTime;
                }

                Totems[i].InitTotem(isActive);
                Totems[i].SetAmount(cooldown);
            }
        }

        var gameData = CloudBalance.ReadSheet<TotemCloudData>(CloudBalance.CloudBalanceId, sheetName);
        if (gameData != null && gameData.Length > 0)
        {
            for (int i = 0; i < gameData.Length; i++)
            {
                totemsDict.Add(gameData[i].name, gameData[i]);

                if (totemsButtonDict.ContainsKey(gameData[i].name))
                {
                    // Only totems that have a cloud row can be bought with gold.
                    totemsButtonDict[gameData[i].name].buyTotemAction += BuyTotemByGold;
                }

                if (totemsSaveCellDict.ContainsKey(gameData[i].name))
                {
                    int totemCellID = totemsSaveCellDict[gameData[i].name];

                    // The cloud time becomes the maximum and the cloud value is stored; a time
                    // already running is kept as it is.
                    SaveManager.Instance.saveCell.Totems[totemCellID].maxTime = gameData[i].time;
                    SaveManager.Instance.saveCell.Totems[totemCellID].value = gameData[i].value;
                }
            }
        }
    }
    public override void OpenShop()
    {
        base.OpenShop();

        foreach (string totemName in totemsSaveCellDict.Keys)
        {
            if (totemsButtonDict.ContainsKey(totemName))
            {
                // Only saved totems that have a button are refreshed; inactive ones keep their
                // last fill.
                bool isActive = SaveManager.Instance.saveCell.Totems[totemsSaveCellDict[totemName]].time > 0;

                totemsButtonDict[totemName].SetActiveTotem(isActive);

                if(isActive)
                    totemsButtonDict[totemName].SetAmount(SaveManager.Instance.saveCell.Totems[totemsSaveCellDict[totemName]].time / SaveManager.Instance.saveCell.Totems[totemsSaveCellDict[totemName]].maxTime);
            }
        }

    }

    //*************************
    //BUY TOTEM
    //*************************
    public void BuyTotemByReward(string totemName)
    {
        // Reward purchases skip payment; the name must be both among the cloud rows and in the
        // save.
        if (totemsDict.ContainsKey(totemName) && totemsSaveCellDict.ContainsKey(totemName))
        {
            BuyTotem(totemName);
        }
    }
    //-------------------------
    private void BuyTotem(string totemName)
    {
        SaveManager.Instance.saveCell.Totems[totemsSaveCellDict[totemName]].time = SaveManager.Instance.saveCell.Totems[totemsSaveCellDict[totemName]].maxTime;
        SaveManager.Instance.SaveData();

        totemsButtonDict[totemName].SetActiveTotem(true);
        totemsButtonDict[totemName].SetAmount(1f);

        if (buyTotemAction != null)
            buyTotemAction(totemName);
    }
    //-------------------------
    private void BuyTotemByGold(string totemName)
    {
        if (totemsDict.ContainsKey(totemName) && totemsSaveCellDict.ContainsKey(totemName))
        {
            // The price is the row's amazon value truncated toward zero, e.g. 49.9 costs 49.
            if (MoneyController.Instance && MoneyController.Instance.BuyItem((int)totemsDict[totemName].amazon))
            {
                BuyTotem(totemName);
            }
        }
    }
}
