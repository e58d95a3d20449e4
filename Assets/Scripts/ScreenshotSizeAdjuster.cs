using UnityEngine;

public class ScreenshotSizeAdjuster : MonoBehaviour
{
	// enable only one time.
	bool initialized;

	// may alter logo maximum available space greatly.
	float[] resizeFactors = { 0f, 0.75f, 1f, 1.25f, 1.5f, 2f, 2.5f, 3f, 4f };

	void Start ()
	{
		if (initialized)
		{
			return;
		}
		
		Resize();
		SetAdOffset();
		
		initialized = true;
	}
	
	void Resize()
	{
		// screenshot desgin
		int i = resizeFactors.Length - 1;
		
		// find largest factor which fits with max/min design.
		float oldSize = GetComponent<GUITexture>().pixelInset.width;
		float maxAvailableSpace = Mathf.Min(Screen.width, Screen.height) / 2;
		
		// Stops at i = 0 at the latest, whose factor 0 always fits. For example, a 200 px logo on a
		// 720 px short side (limit 360) gets 1.5: 2×200 = 400 does not fit, 1.5×200 = 300 does.
		while (resizeFactors[i] * oldSize >= maxAvailableSpace)
		{
			i--;
		}
		
		// final resize size.
		float newSize = oldSize * resizeFactors[i];
		
		// resize logo and margin accordingly (number is anchored by ScreenshotSizeAdjuster object).
		GetComponent<GUITexture>().pixelInset = new Rect(GetComponent<GUITexture>().pixelInset.x, GetComponent<GUITexture>().pixelInset.y, newSize, newSize);
	}

	void SetAdOffset()
	{
		if (GameInfo.EnableAdsInMenuScreens)
		{
			// Raises the logo by the ad height, less 10 px scaled by the resolution factor.
			GetComponent<GUITexture>().pixelInset = new Rect(GetComponent<GUITexture>().pixelInset.x, GetComponent<GUITexture>().pixelInset.y + AdsLoader.AdHeight - 10 * DPIHandler.ResolutionFactor, GetComponent<GUITexture>().pixelInset.width, GetComponent<GUITexture>().pixelInset.height);
		}
	}
}
