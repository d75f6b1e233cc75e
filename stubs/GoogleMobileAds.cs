// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api), an ad service: only the
// interstitial members AdmobAds calls. An interstitial loads at once; showing it reports it closed.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        bool _loaded;
#pragma warning disable CS0067 // the stand-in's loads never fail
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
#pragma warning restore CS0067
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) => _loaded = true;

        public bool IsLoaded() => _loaded;

        public void Show()
        {
            if (!_loaded) return;
            _loaded = false;
            UnityEngine.Debug.Log("Interstitial ad shown, then closed");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
