/*
 * Holds back interval ads while the player is being hurt. Each time the current controller
 * receives damage, AdsManager is asked to hold its interval ads for 10 seconds. The damage hook is
 * attached at Start and again on every game reload, because a reload may bring in a new current
 * controller.
 */
using Invector;
using UnityEngine;

public class AdsControl : MonoBehaviour
{
    [Range(60f, 240f)]
    public float adsTimer = 150;
    private float lastDamage,
        timer = 150;

    public static float lastFreeModeAds;

    [Header("Использовать рекламу с условием по последнему урону")]
    [SerializeField]
    private bool useLastDamageAds = true;

    private void Awake()
    {
        SetTimer();
    }

    private void SetTimer()
    {
        timer = adsTimer;
        StopAds();
    }

    public MenuManager menuManager;

    private void Start()
    {
        if (MenuManager.Instance)
        {
        }
        if (vGameController.instance)
        {
            vGameController.instance.OnReloadGame.AddListener(CheckDamageForPlayer);
        }
        CheckDamageForPlayer();
    }

    private void StopAds()
    {
    }

    private void CheckDamageForPlayer()
    {
        if (vGameController.instance)
        {
            if (vGameController.instance.currentController)
            {
                // Removing before adding keeps a single subscription when this runs again for the
                // same controller after a reload.
                vGameController.instance.currentController.onReceiveDamage.RemoveListener(ReceiveDamage);
                vGameController.instance.currentController.onReceiveDamage.AddListener(ReceiveDamage);
            }
            StopAds();
        }
    }

    private void ReceiveDamage(vDamage damage)
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.HoldIntervalAdsForSeconds(10f);
        }
    }
}
