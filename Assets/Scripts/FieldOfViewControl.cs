/*
 * Sets the camera's distance along z from the board size and screen aspect, with separate portrait
 * and landscape targets. The camera moves again whenever the orientation changes. zStretch, the
 * smaller target divided by the starting z, is computed once in Awake for BackgroundAdjuster.
 */
using UnityEngine;

public class FieldOfViewControl : MonoBehaviour {

    public static float zStretch;

    private const float zFactorPortrait = 0.72f;
    private const float zFactorLandscape = 0.78f;
    private const float w1 = 0.7f;
    private const float w2 = 0.3f;
    private float zPortrait;
    private float zLandscape;
    private ScreenOrientation screenOrientation;

    void Awake() {
        CalculateCameraZCoordStretch();
        AdjustFieldOfView();
    }

    void CalculateCameraZCoordStretch() {
        float x = GameDimensions.M - 6;
        float y = GameDimensions.N - 4;
        float z = GameDimensions.H - 5;
        
        // Sizes beyond a 6×4×5 board push the camera back; e.g. M = 8, N = 4 gives x = 2, y = 0
        // and mFactor = 8 / (8 − 1.4) ≈ 1.21.
        float mFactor = GameDimensions.M / (GameDimensions.M - w1 * x - w2 * y);
        float hFactor = GameDimensions.H / (GameDimensions.H - w1 * z - w2 * y);
        int pixelShortSideSize = Mathf.Min(Screen.width, Screen.height);
        int pixelLongSideSize = Mathf.Max(Screen.width, Screen.height);
        zLandscape = transform.position.z * hFactor * zFactorLandscape;
        // The portrait target is also scaled by the long-to-short side ratio.
        zPortrait = transform.position.z * mFactor * zFactorPortrait * pixelLongSideSize / pixelShortSideSize;
        zStretch = Mathf.Min(zLandscape, zPortrait) / transform.position.z;
    }

    void AdjustFieldOfView() {
        screenOrientation = Screen.orientation;

        if (screenOrientation.Equals(ScreenOrientation.Portrait)) {
            // Translate moves the camera by the gap between the target and its current local z.
            transform.Translate(0, 0, zPortrait - transform.localPosition.z);            
        } else {
            transform.Translate(0, 0, zLandscape - transform.localPosition.z); 
        }
    }

    void FixedUpdate() {
        if(!Screen.orientation.Equals(screenOrientation)) {
            AdjustFieldOfView();
        }
    }
}
