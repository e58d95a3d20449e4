/*
 * Adds further caps, as fractions of screen width and height, to the fixed-aspect rectangle, so
 * the aspect ratio is lost when only one of these caps applies.
 */
using UnityEngine;

public class FixedAspectBoundedRect : FixedAspectRect
{
  private const float tolerance = 0.95f;

  private float maxWidthRelX;
  private float maxHeightRelY;

  public FixedAspectBoundedRect(float relX, float relY, float widthRelXY, float heightRelXY,
          float maxWidthRelX, float maxHeightRelY = 1,
          int maxWidthDefaultPixels = int.MaxValue,
          TextAnchor guiAnchor = TextAnchor.MiddleCenter)
      : base(relX, relY, widthRelXY, heightRelXY, maxWidthDefaultPixels, guiAnchor)
  {
    this.maxWidthRelX = maxWidthRelX;
    this.maxHeightRelY = maxHeightRelY;
  }

  protected override int CalcWidth()
  {
    return Mathf.Min(base.CalcWidth(), (int)(maxWidthRelX * Screen.width));
  }

  protected override int CalcHeight()
  {
    return Mathf.Min(base.CalcHeight(), (int)(maxHeightRelY * Screen.height));
  }

  public override bool IsBelowDefaultWidth()
  {
    // Compares the uncapped width with 95% of the width cap; with 0.8 on a 1000-px-wide screen the
    // limit is 760, so a base width above 760 returns true.
    return base.CalcWidth() > maxWidthRelX * Screen.width * tolerance;
  }
}
