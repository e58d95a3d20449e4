/*
 * Chooses between two rectangle layouts by the current screen orientation. The portrait layout is
 * used only when Screen.orientation is exactly Portrait, and the landscape layout is used for
 * every other value.
 */
using UnityEngine;

public class DualOrientationRect : DynamicRect
{
  private const bool fixedLandscape = false;

  private DynamicRectBase landscape;
  private DynamicRectBase portrait;

  public DualOrientationRect(DynamicRectBase landscape, DynamicRectBase portrait)
  {
    this.landscape = landscape;
    this.portrait = portrait;
  }

  public override Rect GetScreenRect()
  {
    if (Screen.orientation.Equals(ScreenOrientation.Portrait))
    {
      return portrait.GetScreenRect();
    }
    return landscape.GetScreenRect();
  }

  public override bool IsBelowDefaultWidth()
  {
    // In landscape this always returns false.
    return Screen.orientation.Equals(ScreenOrientation.Portrait) && portrait.IsBelowDefaultWidth();
  }
}
