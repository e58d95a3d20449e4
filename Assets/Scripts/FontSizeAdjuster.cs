/*
 * Enlarges this GUIText's font once at Start: DPIHandler's scaled size times 1.625, truncated to
 * an int.
 */
using UnityEngine;

public class FontSizeAdjuster : MonoBehaviour {

    private const int smallestScreenResolution = 480;
    private const float resolutionRatio = 1.625f;

    void Start() {
        GetComponent<GUIText>().fontSize = (int) (resolutionRatio * DPIHandler.ScaledFontSize(GetComponent<GUIText>().fontSize));
    }
}
