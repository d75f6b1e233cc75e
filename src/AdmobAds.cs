/*
 * Keeps one interstitial ad loaded at a time. Init requests the first ad. PlayInterstitial shows
 * the ad only if it has loaded, and counts each show in checkTimes. Either way it then requests a
 * fresh ad. When an ad closes, callBack runs if one is set.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

public delegate void AdmobAdsCallBack();

/// <summary>
/// Interstitial ads through Google Mobile Ads. checkTimes 0 means an ad is due (GameManager.CheckAdMob).
/// </summary>
public class AdmobAds : ISingleton<AdmobAds>
{
    private const string InterstitialId = "YOUR_ADMOB_INTERSTITIAL_ID";

    public AdmobAdsCallBack callBack;
    public int checkTimes = 0;

    private InterstitialAd _interstitial;

    public void Init()
    {
        RequestInterstitial();
    }

    public void PlayInterstitial()
    {
        if (_interstitial.IsLoaded())
        {
            checkTimes++;
            _interstitial.Show();
        }
        // The fresh request is made whether or not an ad was shown, so the next call finds an ad
        // already loading or loaded.
        RequestInterstitial();
    }

    private void RequestInterstitial()
    {
        _interstitial = new InterstitialAd(InterstitialId);
        _interstitial.OnAdFailedToLoad += HandleFailedToLoad;
        _interstitial.OnAdClosed += HandleClosed;
        _interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    private void HandleFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.LogWarning("Interstitial failed to load: " + args.Message);
    }

    private void HandleClosed(object sender, EventArgs args)
    {
        if (callBack != null)
        {
            callBack();
        }
    }
}
