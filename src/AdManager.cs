/*
 * Reads ad ids from the bundled JSON text resource and initializes Unity Ads with the id found
 * under the "android" key. It also keeps an ad-removal flag in PlayerPrefs through static methods,
 * and offers instance methods that check for and show rewarded and interstitial ads. The singleton
 * reference is only set in Start, so Instance() returns null until this component has started.
 */
using MiniJSON;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using System;


public class AdManager : MonoBehaviour {
    static string platformkey = "android";
    static AdManager _Instance;

    private bool StartAppInterstitialAdIsReady = false;

    public static AdManager Instance()
    {
        return _Instance;
    }

    public static void RemoveAd()
    {
        PlayerPrefs.SetInt("AdRemoved", 1);
    }

    public static bool IsAdRemoved()
    {
        // Only a stored 1 counts as removed; a missing key reads as 0, so ads stay on by default.
        return (PlayerPrefs.GetInt("AdRemoved", 0) == 1);
    }

    private void OnDisable()
    {
    }

    private void OnEnable()
    {
    }
    // Use this for initialization
    void Start () {
		_Instance = this;

        // UnityADS
        String jsonString = Resources.Load<TextAsset>("Game-era.data").text;
        var dic = Json.Deserialize(jsonString) as Dictionary<string, object>;
        Dictionary<string, object> platformDict = null;
        var unityadsId = string.Empty;
        var admobId = string.Empty;
        if (dic.ContainsKey(platformkey))
        {
            platformDict = dic[platformkey] as Dictionary<string, object>;
            if (platformDict.ContainsKey("unityadsId"))
            {
                // MiniJSON yields JSON integers as long, so the id is stored as a number and
                // turned into text here.
                unityadsId = ((long)platformDict["unityadsId"]).ToString();
            }

            if (platformDict.ContainsKey("admobId"))
            {
                admobId = platformDict["admobId"] as string;
            }
        }

        // When the platform key or "unityadsId" is absent, the id stays empty, and nothing is
        // initialized; only the log line is written.
        if (Advertisement.isSupported && unityadsId != null && unityadsId.Length > 0)
        {
            Advertisement.allowPrecache = true;
            Advertisement.Initialize(unityadsId, false);
        }
        else
        {
            Debug.Log("UnityAds is not supported. UnityADSiD is " + ((unityadsId == null) ? "null" : unityadsId));
        }


    }

    //Banner
    public void ShowBanner()
    {
    }

    public void HideBanner()
    {
    }

    public int HasRewardVideo()
    {
        // Returns 1 when the rewarded zone has an ad ready and 0 otherwise.
        return Advertisement.isReady("rewardedVideoZone") ? 1 : 0;
    }

    public void ShowRewardVideo(int index)
    {
        // Only index 1 shows an ad, and its callback only logs the result; any other index does
        // nothing.
        switch (index)
        {
            case 1:
                Advertisement.Show("rewardedVideoZone", new ShowOptions { pause = true, resultCallback =
                    result =>
                    {
                        Debug.Log("rewarded " + result.ToString());
                    }
                });
                break;
            default:
                break;
        }
    }

    public bool ShowInterstitialAd()
    {
        // The return value tells the caller whether an ad was actually shown.
        if (Advertisement.isSupported && Advertisement.isReady())
        {
            Advertisement.Show();
            return true;
        }
        return false;
    }
}
