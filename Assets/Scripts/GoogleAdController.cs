/*
 * Each scene's Awake shows the shared AdsLoader banner when showAd and the menu flag are both set,
 * and hides it otherwise.
 */
using UnityEngine;

public class GoogleAdController : MonoBehaviour {

    public bool showAd;

    void Awake() {
        if (AdsLoader.bannerView == null) {
            return;
        }

        if (GameInfo.EnableCurrentAdInMenu && showAd) {
            AdsLoader.bannerView.Show();
        } else {
            AdsLoader.bannerView.Hide();
        }
    }

    private bool OneOutOfThreeGames() {
        // True when Count is 2, 5, 8 and so on.
        return (GameCounter.Count + 1) % 3 == 0;
    }
}
