/*
 * Skin shop that pairs skin rows read from a cloud sheet with preview models spawned from the
 * Skins array. Rows and models are matched by a normalised name: spaces and hyphens become
 * underscores, then the name is trimmed and upper-cased. Init builds both dictionaries, gives each
 * preview camera its own render texture and hands the saved skin's camera to changeCameraAction.
 * PrevSkin and NextSkin move currentIndex around the models, and SetCurrentSkin redraws the price
 * or status text. BuySkin pays for or selects the skin at currentIndex, and SetNewSkin records the
 * choice in SaveManager. A skin's position in the cloud rows is also its index in the hero's saved
 * skins list and its saved currentSkin value.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using AnalyticsPack;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.Events;

/// <summary>
/// One row of the skins cloud sheet; Init overwrites isBought from the price and the saved flags.
/// </summary>
[System.Serializable]
public class SkinCloudData
{
    public string name;
    public int price;
    public bool isBought = false;
}

public class SkinsShop : Shop
{
    public SkinsPrefabs[] Skins;
    [Header("UI:")]
    public Button buySkinButton;
    public Text buyButtonText;
    public Text changedText;
    public Text skinNameText;
    public Button prevButton;
    public Button nextButton;
    [Header("Prefabs:")]
    public RenderTexture ExampleTexture;

    /// <summary>
    /// Cloud rows by normalised name; a row's enumeration position is the skin index used by
    /// BuySkin, SetNewSkin and SetCurrentSkin.
    /// </summary>
    private Dictionary<string, SkinCloudData> skinsDictionary = new Dictionary<string, SkinCloudData>();
    /// <summary>
    /// Preview copies keyed by the same normalised name; an entry's prefab stays null when its
    /// Skins entry had none.
    /// </summary>
    public Dictionary<string, SkinsPrefabs> modelsDictionary = new Dictionary<string, SkinsPrefabs>();

    /// <summary>
    /// Position of the skin being browsed, not necessarily the selected one.
    /// </summary>
    private int currentIndex;
    /// <summary>
    /// Key of the selected skin; it stays empty until Init finds the saved skin among the cloud
    /// rows.
    /// </summary>
    private string currentSkinName = string.Empty;

    /// <summary>
    /// Receives the camera whose preview should be shown.
    /// </summary>
    public Action<Camera> changeCameraAction;
    //-------------------------
    public override void Init()
    {
        if (skinNameText)
            skinNameText.gameObject.SetActive(false);

        if (prevButton) prevButton.onClick.AddListener(PrevSkin);
        if (nextButton) nextButton.onClick.AddListener(NextSkin);
        if (buySkinButton) buySkinButton.onClick.AddListener(BuySkin);

        if (Skins.Length > 0)
        {
            int skinsCounter = 0;

            foreach (SkinsPrefabs skin in Skins)
            {
                // Dictionary.Add throws on a second skin whose name normalises to the same key,
                // e.g. "Red-Knight" and "Red Knight" both give RED_KNIGHT.
                string skinNameUpper = skin.name.Replace(" ", "_").Replace("-", "_").Trim().ToUpper();

                SkinsPrefabs skinObj = new SkinsPrefabs();
                skinObj.name = skin.name;

                if (skin.prefab)
                {
                    // Each model is spawned at a distant spot, 100 units apart on z (the third at
                    // 1000, 0, 1200), so the previews don't overlap.
                    GameObject modelObj = Instantiate(skin.prefab, new Vector3(1000f, 0f, 1000f + skinsCounter * 100f), Quaternion.identity);
                    skinObj.prefab = modelObj;
                }

                modelsDictionary.Add(skinNameUpper, skinObj);
                skinsCounter++;
            }
        }

        // With zero or one skin there is nothing to browse, so the arrows are hidden.
        if (Skins.Length <= 1)
        {
            if (prevButton)
                prevButton.gameObject.SetActive(false);

            if (nextButton)
                nextButton.gameObject.SetActive(false);
        }

        var gameData = CloudBalance.ReadSheet<SkinCloudData>(CloudBalance.CloudBalanceId, sheetName);
        if(gameData != null && gameData.Length > 0)
        {
            // Without SaveManager, hero 0 and skin 0 are assumed.
            int savedHero = !SaveManager.Instance ? 0 : SaveManager.Instance.saveCell.CURRENT_HERO;
            int savedSkin = !SaveManager.Instance ? 0 : SaveManager.Instance.saveCell.Heroes[savedHero].currentSkin;

            int counter = 0;

            foreach (SkinCloudData skin in gameData)
            {
                string skinNameUpper = skin.name.Replace(" ", "_").Replace("-", "_").Trim().ToUpper();

                skinsDictionary.Add(skinNameUpper, skin);

                // Free skins (price 0) always count as bought; otherwise the saved flag at the
                // same row index decides, so the hero's skins list needs at least as many entries
                // as the sheet has rows.
                skin.isBought = skin.price == 0 || (SaveManager.Instance && SaveManager.Instance.saveCell.Heroes[savedHero].skins[counter].isBought);

                // Marks the row at the saved index as the selected skin.
                if (counter == savedSkin)
                {
                    currentSkinName = skinNameUpper;
                }

                counter++;
            }

            if (modelsDictionary.Count > 0)
            {
                counter = 0;
                // counter runs over the cloud rows again, so counter == skinID picks out the saved
                // skin's camera.
                int skinID = 0;
                if (SaveManager.Instance)
                {
                    skinID = SaveManager.Instance.saveCell.Heroes[SaveManager.Instance.saveCell.CURRENT_HERO].currentSkin;
                }

                foreach (SkinCloudData skin in skinsDictionary.Values)
                {
                    if (skin != null)
                    {
                        string skinNameUpper = skin.name.Replace(" ", "_").Replace("-", "_").Trim().ToUpper();
                        // A cloud skin with no matching scene model gets no preview camera.
                        SkinsPrefabs skinObj = modelsDictionary.ContainsKey(skinNameUpper) ? modelsDictionary[skinNameUpper] : new SkinsPrefabs();

                        if (skinObj.prefab != null && ExampleTexture)
                        {
                            Camera cam = modelsDictionary[skinNameUpper].prefab.GetComponentInChildren<Camera>(true);
                            if (cam)
                            {
                                // Each camera gets its own texture with ExampleTexture's size,
                                // depth and format, so the previews don't draw over one another.
                                RenderTexture texture = new RenderTexture(ExampleTexture.width, ExampleTexture.height, ExampleTexture.depth, ExampleTexture.format);
                                cam.targetTexture = texture;
                                cam.gameObject.SetActive(true);

                                // Only the saved skin's camera is handed over as the first
                                // preview.
                                if (counter == skinID && changeCameraAction != null)
                                    changeCameraAction(cam);
                            }
                        }
                    }

                    counter++;
                }
            }
        }

        // Browsing starts at index 0 even when another skin is saved; CloseShop then turns off
        // every preview camera except the first model's.
        currentIndex = 0;
        SetCurrentSkin(currentIndex);
        CloseShop();
    }

    //-------------------------
    public override void OpenShop()
    {
        // Reactivates every model's camera, including disabled ones, because CloseShop switches
        // them off.
        base.OpenShop();

        foreach (SkinsPrefabs skin in modelsDictionary.Values)
        {
            if (skin.prefab)
            {
                Camera cam = skin.prefab.GetComponentInChildren<Camera>(true);
                if (cam)
                    cam.gameObject.SetActive(true);
            }
        }
    }
    //-------------------------
    public override void CloseShop()
    {
        base.CloseShop();

        int counter = 0;

        foreach (SkinsPrefabs skin in modelsDictionary.Values)
        {
            if (skin.prefab)
            {
                // Without the includeInactive flag, only active cameras are found; the first
                // model's camera (counter 0) is left on.
                Camera cam = skin.prefab.GetComponentInChildren<Camera>();
                if (cam && counter > 0)
                    cam.gameObject.SetActive(false);
            }

            counter++;
        }
    }

    //*************************
    //BUY SKIN
    //*************************
    public void BuySkin()
    {
        if (SoundManager.Instance)
            SoundManager.Instance.PlayOneShotSound(SoundType.CLICK_BUTTON);
        
        // ElementAt takes the key at the browsed position and throws when there are no cloud rows.
        string skinName = skinsDictionary.ElementAt(currentIndex).Key;

        if (skinsDictionary.ContainsKey(skinName))
        {
            if (skinsDictionary[skinName].isBought)
            {
                SetNewSkin(skinName);
            }
            else
            {
                // BuyItem decides whether the price can be paid; nothing changes when it returns
                // false or MoneyController is missing.
                if (MoneyController.Instance != null && MoneyController.Instance.BuyItem(skinsDictionary[skinName].price))
                {
                    skinsDictionary[skinName].isBought = true;
                    int currentHero = !SaveManager.Instance ? 0 : SaveManager.Instance.saveCell.CURRENT_HERO;
                    // The saved flag is written at currentIndex, the same row index Init reads it
                    // from.
                    if (SaveManager.Instance)
                        SaveManager.Instance.saveCell.Heroes[currentHero].skins[currentIndex].isBought = true;

                    SetNewSkin(skinName);

                    if (AdsManager.Instance)
                        AdsManager.Instance.Show("buyitem");

                    if (SoundManager.Instance)
                        SoundManager.Instance.PlayOneShotSound(SoundType.BUY_ITEM);

                    // Reports 1 and the 1-based skin number, so index 2 is sent as 3.
                    Analytics.Instance.events.BuyItem(1, currentIndex + 1);
                }
            }
        }
    }
    //-------------------------
    private void SetNewSkin(string newSkinName)
    {
        // Without SaveManager nothing is selected, not even in memory.
        if (SaveManager.Instance != null)
        {
            int counter = 0;

            if (skinsDictionary.ContainsKey(newSkinName))
            {
                // Finds the key's position by enumerating the keys; if the name is missing,
                // counter stays 0 and skin 0 is shown.
                foreach (var key in skinsDictionary.Keys)
                {
                    if (key.Equals(newSkinName))
                    {
                        SaveManager.Instance.saveCell.Heroes[SaveManager.Instance.saveCell.CURRENT_HERO].currentSkin = counter;
                        break;
                    }

                    counter++;
                }
            }

            // The previous skin's name gets 1 and the new one 2, in that order, so re-selecting
            // the same skin ends with 2.
            SaveManager.Instance.SetIntValueByName(currentSkinName, 1);
            SaveManager.Instance.SetIntValueByName(newSkinName, 2);
            SaveManager.Instance.SaveData();
            // Updated only after the writes, because the first write needs the old name.
            currentSkinName = newSkinName;

            if (ChangeItemNameAction != null)
                ChangeItemNameAction(currentSkinName);

            // Redraws the shop for the skin just selected.
            SetCurrentSkin(counter);
        }
    }
    //-------------------------
    private void SetCurrentSkin(int number)
    {
        // number indexes the saved skins list (the cloud rows without a SaveManager), and is
        // bounded by the model count, so both lists must be at least that long.
        if (number >= 0 && number < modelsDictionary.Count)
        {
            int heroID = !SaveManager.Instance ? 0 : SaveManager.Instance.saveCell.CURRENT_HERO;
            int skinID = !SaveManager.Instance ? 0 : SaveManager.Instance.saveCell.Heroes[heroID].currentSkin;
            SkinCloudData skin = SaveManager.Instance ? SaveManager.Instance.saveCell.Heroes[heroID].skins[number] : skinsDictionary.Values.ElementAt(number);
            // Normalised as the model keys are, so "Red Knight" finds RED_KNIGHT.
            string skinNameUpper = skin.name.Replace(" ", "_").Replace("-", "_").Trim().ToUpper();

            if (modelsDictionary.Count > 0 && modelsDictionary.ContainsKey(skinNameUpper))
            {
                bool isBought = skin.isBought;

                if (buyButtonText)
                {
                    // Unbought skins show their price as digits, e.g. price 250 shows "250";
                    // bought skins show a status instead.
                    buyButtonText.gameObject.SetActive(!isBought);

                    if (!isBought)
                        buyButtonText.text = skin.price.ToString("#0");
                }

                if (changedText)
                {
                    // A bought skin reads CHANGED when it is the selected one and BOUGHTED
                    // otherwise.
                    changedText.gameObject.SetActive(isBought);

                    if (isBought)
                        changedText.text = !skinNameUpper.Equals(currentSkinName) ? "BOUGHTED" : "CHANGED";
                }

                // Switches the preview to this skin's camera, searching inactive children too.
                Camera cam = modelsDictionary[skinNameUpper].prefab.GetComponentInChildren<Camera>(true);
                if (cam && changeCameraAction != null)
                {
                    changeCameraAction(cam);
                }
            }
        }
    }
    //-------------------------
    public void NextSkin()
    {
        // Wraps around: with 3 models, index 2 goes to 0.
        currentIndex++;
        if (currentIndex >= modelsDictionary.Count)
            currentIndex = 0;

        SetCurrentSkin(currentIndex);
    }
    //-------------------------
    public void PrevSkin()
    {
        // Wraps around: with 3 models, index 0 goes to 2.
        currentIndex--;
        if (currentIndex < 0)
            currentIndex = modelsDictionary.Count - 1;

        SetCurrentSkin(currentIndex);
    }
}
