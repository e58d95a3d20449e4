/*
 * Sizes width as a fraction of screen width and height as a fraction of screen height, so the
 * shape follows the screen's aspect ratio and each side is capped by its own pixel limit.
 */
using UnityEngine;

public class FlexibleRect : DynamicRectBase
{
  public FlexibleRect(float relX, float relY, float widthRelX, float heightRelY,
          int maxWidthDefaultPixels = int.MaxValue,
          int maxHeightDefaultPixels = int.MaxValue,
          TextAnchor guiAnchor = TextAnchor.MiddleCenter)
      : base(relX, relY, widthRelX, heightRelY,
          maxWidthDefaultPixels, maxHeightDefaultPixels,
          guiAnchor)
  { }

  protected override int CalcWidth()
  {
    return Mathf.Min((int)(RelWidth * Screen.width), MaxWidthScreenPixels);
  }

  protected override int CalcHeight()
  {
    return Mathf.Min((int)(RelHeight * Screen.height), MaxHeightScreenPixels);
  }
}
