/*
 * Forwards interstitial ad impressions to analytics, tagged with the current menu. It also offers
 * static lookups of money and weapon index that return 0 when their managers are absent.
 */
using AnalyticsPack;
using UnityEngine;
using UnityEngine.UI;
using Invector;

public class AnalyticsManager : MonoSingleton<AnalyticsManager>
{
    public static int GetMoney()
    {
        return !MoneyController.Instance ? 0 : MoneyController.Instance.Money;
    }

    public static int GetWeapon()
    {
        var weaponIndex = 0;
        if (SaveManager.Instance)
            if (SaveManager.Instance.saveCell.Heroes.Length > 0)
                weaponIndex = SaveManager.Instance.saveCell.Heroes[SaveManager.Instance.saveCell.CURRENT_HERO].currentWeapon;
        return weaponIndex;
    }

    private void Start()
    {
        AdvertisingPack.Advertising.Interstitial.OnImpression += OnImpression;
    }

    private void OnDestroy()
    {
        AdvertisingPack.Advertising.Interstitial.OnImpression -= OnImpression;
    }

    public void OnImpression()
    {
        Analytics.Instance.events.Impression(Analytics.Instance.currentMenu);
    }
}
