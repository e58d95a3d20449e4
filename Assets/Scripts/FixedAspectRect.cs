/*
 * Sizes both width and height as fractions of the longer screen side, so the aspect ratio holds
 * while neither pixel cap applies.
 */
using UnityEngine;

public class FixedAspectRect : DynamicRectBase
{
  /// <summary>
  /// The height cap is derived from the width cap by the aspect ratio: width 0.4, height 0.2 and a
  /// cap of 300 give a height cap of 150.
  /// </summary>
  public FixedAspectRect(float relX, float relY, float widthRelXY, float heightRelXY,
          int maxWidthDefaultPixels = int.MaxValue,
          TextAnchor guiAnchor = TextAnchor.MiddleCenter)
      : base(relX, relY, widthRelXY, heightRelXY, maxWidthDefaultPixels,
             maxWidthDefaultPixels != int.MaxValue ? (int)((heightRelXY / widthRelXY) * maxWidthDefaultPixels) : int.MaxValue,
             guiAnchor)
  { }

  protected override int CalcWidth()
  {
    int maxScreenResolution = Mathf.Max(Screen.width, Screen.height);
    return Mathf.Min((int)(RelWidth * maxScreenResolution), MaxWidthScreenPixels);
  }

  protected override int CalcHeight()
  {
    int maxScreenResolution = Mathf.Max(Screen.width, Screen.height);
    return Mathf.Min((int)(RelHeight * maxScreenResolution), MaxHeightScreenPixels);
  }
}
