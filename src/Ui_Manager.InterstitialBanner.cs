/*
 * Waits on the delay field, then shows at most one interstitial, preferring the Unity Ads manager
 * and using AdMob only when Unity Ads has none; the banner methods do nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using SimpleJSON;

public partial class Ui_Manager : MonoBehaviour {

    IEnumerator ShowInterstitial_CR()
    {
        yield return delay;

        // Both checks run after the wait; if neither reports an interstitial, nothing is shown.
        bool hasUnityAds = unityAds_Manager.HasInterstitial();
        bool hasAdmob = admob_Manager.HasInterstitial();

        if(hasUnityAds)
        {
            unityAds_Manager.ShowInterstitial();
        }
        else
        {
            if(hasAdmob)
            {
                admob_Manager.ShowInterstitial();
            }
        }
    }

    public void ShowBanner()
    {
    }

    public void HideBanner()
    {
    }
}
