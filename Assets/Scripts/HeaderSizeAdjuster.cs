/*
 * Sizes and places a header GUIText to fit the screen: Start anchors it at the top center, and
 * FixedUpdate recomputes its size and offset, so orientation changes take effect.
 */
using UnityEngine;

public class HeaderSizeAdjuster : MonoBehaviour
{
	const int defaultFontSize = 45;
	const int maxScreenWidthScreenPixelsP = 460;
	const int maxScreenWidthScreenPixelsL = 500;


	void Start()
	{
		GetComponent<GUIText>().anchor = TextAnchor.UpperCenter;
		GetComponent<GUIText>().alignment = TextAlignment.Center;
		GetComponent<GUIText>().pixelOffset = Vector2.zero;
	}
	
	
	private void FixedUpdate()
	{
		int maxScreenWidthScreenPixels = Screen.orientation.Equals(ScreenOrientation.Portrait) ? maxScreenWidthScreenPixelsP : maxScreenWidthScreenPixelsL;
		// Below a size factor of 1 the font scales with screen width; for example, 920 px wide in
		// portrait gives 920/460 = 2, so size 90.
		float fontSizeFactor = (DPIHandler.SizeFactor < 1f) ? (float)Screen.width / maxScreenWidthScreenPixels : DPIHandler.DpiFactor;
		GetComponent<GUIText>().fontSize = (int)(fontSizeFactor * defaultFontSize);
		GetComponent<GUIText>().pixelOffset = Screen.orientation.Equals(ScreenOrientation.Portrait) ? Vector2.zero : new Vector2(0, Screen.height * 0.05f);
	}
}
