/*
 * Keeps one shared bottom smart banner for the menu screens in static fields, so it outlives the
 * component that created it. The first Start that finds no banner and allows menu ads creates,
 * loads and hides it. Later Starts show it once at least one game has been counted, while
 * GoogleAdController sets its visibility per scene. AdHeight estimates the banner's pixel height
 * from screen density.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdsLoader : MonoBehaviour {

    private const int googleAdsHeight = 50;
    private const int googleAdsHeightTablet = 90;
    private const int googleAdsTabletThreshold = 720;

    private const int defaultDpi = 160;

    private const int gameAdTradingAdsHeight = 80;

    public string googleAdUnitId;
    public string googleInterstitialAdId;

    public static BannerView bannerView;
    public static InterstitialAd interstitialAd;

    public static int AdHeight { 
        get { 
            float dpiFactor = Screen.dpi / defaultDpi;
            int largestDimension = Mathf.Max(Screen.width, Screen.height);
            // e.g. dpi 320 gives a factor of 2; a 1920-pixel long side is not below 2 × 720, so
            // the tablet height applies: 2 × 90 = 180.
            return (int) (dpiFactor * (largestDimension < dpiFactor * googleAdsTabletThreshold ? googleAdsHeight : googleAdsHeightTablet));
        }
    }

    void Start() {
        if (bannerView == null && GameInfo.EnableAdsInMenuScreens) {
            bannerView = new BannerView(googleAdUnitId, AdSize.SmartBanner, AdPosition.Bottom);
            AdRequest request = new AdRequest.Builder()
                .Build();
            bannerView.LoadAd(request);
            // The banner loads hidden; something else must call Show to make it visible.
            bannerView.Hide();
        } else if (GameCounter.Count > 0 && GameInfo.EnableCurrentAdInMenu) {
            bannerView.Show();
        }
    }
    
    void DestroyAds() {
        if (bannerView != null) {
            bannerView.Destroy();
        }

        if (interstitialAd != null) {
            interstitialAd.Destroy();
        }
    }
}
