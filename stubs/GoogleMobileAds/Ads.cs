// Stand-in for the Google Mobile Ads SDK (not Google's code): shows no ad; keeps the banner's state and prints it.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdSize { SmartBanner }
    public enum AdPosition { Bottom }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        public string State { get; private set; } = "created";

        public BannerView(string adUnitId, AdSize size, AdPosition position) { Set("created"); }
        public void LoadAd(AdRequest request) { Set("loaded"); }
        public void Show() { Set("shown"); }
        public void Hide() { Set("hidden"); }
        public void Destroy() { Set("destroyed"); }

        void Set(string state)
        {
            State = state;
            Console.WriteLine("[ad banner] " + state);
        }
    }

    public class InterstitialAd
    {
        public void Destroy() { Console.WriteLine("[ad interstitial] destroyed"); }
    }
}
