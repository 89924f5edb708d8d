// Stand-in for the maker's ads SDK: the ad placements; it prints each request, shows nothing and reports no impression.
using UnityEngine;

/// <summary>
/// The host may put one in a scene; if none is there when the game asks for Instance, one is made
/// and kept across scenes, as the SDK's own singleton would be.
/// </summary>
public class AdsManager : MonoBehaviour
{
    static AdsManager instance;

    public static AdsManager Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<AdsManager>();
            if (instance == null)
            {
                var go = new GameObject("AdsManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<AdsManager>();
            }
            return instance;
        }
    }

    void Awake()
    {
        if (instance == null)
            instance = this;
    }

    public void Show(string placement)
    {
        Debug.Log("Ad request: " + placement);
    }

    /// <summary>The stand-in shows no interval ads, so there is nothing to hold back.</summary>
    public void HoldIntervalAdsForSeconds(float seconds)
    {
    }
}
