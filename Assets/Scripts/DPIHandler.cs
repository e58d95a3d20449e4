/*
 * Holds screen scale factors in static fields that Initialize fills from Unity's Screen values.
 * Until Initialize runs, every factor is 0 and ToScreenSize returns 0. ToScreenSize scales design
 * pixels by DPI, and ScaledFontSize chooses between resolution and DPI scaling for fonts.
 */
using UnityEngine;

public class DPIHandler : MonoBehaviour
{
  public const float defaultDpi = 96;
  public const int defaultScreenResolution = 780;
  public const int defaultFontSize = 16;

  private static float currentDpi;
  private static float resolutionFactor;
  private static float sizeFactor;

  public static float ResolutionFactor
  {
    get { return resolutionFactor; }
  }

  public static float SizeFactor
  {
    get { return sizeFactor; }
  }

  public static float DpiFactor
  {
    get { return currentDpi / defaultDpi; }
  }

  public static void Initialize()
  {
    // Screen.dpi reports 0 when Unity cannot determine it, so the 96 default is used instead.
    currentDpi = Screen.dpi > 0 ? Screen.dpi : defaultDpi;

    float maxScreenResolution = Mathf.Max(Screen.width, Screen.height);
    resolutionFactor = maxScreenResolution / defaultScreenResolution;
    // This equals resolutionFactor / DpiFactor, the longer side in inches relative to 780/96
    // inches; 1560 px at 192 dpi gives 2 / 2 = 1.
    sizeFactor = (maxScreenResolution * defaultDpi) / (defaultScreenResolution * currentDpi);
  }

  public static int ToScreenSize(int defaultPixels)
  {
    return (int)((currentDpi / defaultDpi) * defaultPixels);
  }

  public static int ScaledFontSize(int defaultSize = defaultFontSize)
  {
    // On a screen physically smaller than the reference, font size follows resolution instead of
    // DPI.
    return (sizeFactor < 1 ?
      (int)(resolutionFactor * defaultSize) :
      (int)(DpiFactor * defaultSize));
  }

  /// <summary>
  /// This function is required by android build. No idea why GUILayout needs this but it works all the time.
  /// </summary>
  public static void SpaceCorrectionForAndroid()
  {
    GUILayout.Space(ScaledFontSize(8));
  }
}
