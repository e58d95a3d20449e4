/*
 * Lays out a GUI rectangle from screen-relative position and size. Subclasses supply CalcWidth and
 * CalcHeight, and GetScreenRect places the result so that the chosen anchor of the rectangle sits
 * at relX, relY of the screen. Pixel caps are converted from design pixels once, in the
 * constructor, so DPIHandler.Initialize must have run before any instance is built. A cap of
 * int.MaxValue means no cap.
 */
using UnityEngine;

public abstract class DynamicRectBase : DynamicRect
{
  private AnchorFunction guiAnchorX;
  private AnchorFunction guiAnchorY;

  private float relX;
  private float relY;
  /// <summary>
  /// These are fractions whose base screen length is chosen by the subclass's CalcWidth and
  /// CalcHeight.
  /// </summary>
  private float relWidth;
  private float relHeight;

  private int maxWidthScreenPixels;
  private int maxHeightScreenPixels;

  public DynamicRectBase(float relX, float relY, float relWidth, float relHeight,
      int maxWidthDefaultPixels, int maxHeightDefaultPixels,
      TextAnchor guiAnchor)
  {
    this.relX = relX;
    this.relY = relY;
    this.relWidth = relWidth;
    this.relHeight = relHeight;
    // The caps are fixed here, so later DPIHandler changes do not reach an existing instance.
    maxWidthScreenPixels = CalcMaxSizeScreenPixels(maxWidthDefaultPixels);
    maxHeightScreenPixels = CalcMaxSizeScreenPixels(maxHeightDefaultPixels);

    SetGUIAnchor(guiAnchor);
  }

  protected int MaxWidthScreenPixels
  {
    get { return maxWidthScreenPixels; }
  }

  protected int MaxHeightScreenPixels
  {
    get { return maxHeightScreenPixels; }
  }

  public float RelWidth
  {
    get { return relWidth; }
  }

  protected float RelHeight
  {
    get { return relHeight; }
  }

  protected int CalcMaxSizeScreenPixels(int defaultPixels)
  {
    // The no-cap sentinel passes through unscaled, because scaling it would change it or push it
    // out of int range.
    return defaultPixels != int.MaxValue ?
        DPIHandler.ToScreenSize(defaultPixels) :
        int.MaxValue;
  }

  /// <summary>
  /// Given a screen display parameters, getScreenRect returns the GUI rectangle dimensions where (0,0) is the screen top-left corner.
  /// </summary>
  public override Rect GetScreenRect()
  {
    // Size is computed first because the anchor functions need it to turn the anchor point into an
    // edge.
    int screenWidth = CalcWidth();
    int screenHeight = CalcHeight();
    // For example, relX 0.5 on an 800-wide screen with width 200 and a Middle anchor gives left
    // 400 - 100 = 300.
    int screenLeft = guiAnchorX.GetCoord((int)(relX * Screen.width), screenWidth);
    int screenTop = guiAnchorY.GetCoord((int)(relY * Screen.height), screenHeight);
    return new Rect(screenLeft, screenTop, screenWidth, screenHeight);
  }

  protected abstract int CalcWidth();
  protected abstract int CalcHeight();

  private void SetGUIAnchor(TextAnchor guiAnchor)
  {
    // The horizontal function comes from Left/Center/Right and the vertical one from
    // Upper/Middle/Lower, and each case sets both.
    switch (guiAnchor)
    {
      case TextAnchor.UpperLeft: guiAnchorX = new AnchorFunction.Before(); guiAnchorY = new AnchorFunction.Before(); break;
      case TextAnchor.UpperCenter: guiAnchorX = new AnchorFunction.Middle(); guiAnchorY = new AnchorFunction.Before(); break;
      case TextAnchor.UpperRight: guiAnchorX = new AnchorFunction.After(); guiAnchorY = new AnchorFunction.Before(); break;
      case TextAnchor.MiddleLeft: guiAnchorX = new AnchorFunction.Before(); guiAnchorY = new AnchorFunction.Middle(); break;
      case TextAnchor.MiddleCenter: guiAnchorX = new AnchorFunction.Middle(); guiAnchorY = new AnchorFunction.Middle(); break;
      case TextAnchor.MiddleRight: guiAnchorX = new AnchorFunction.After(); guiAnchorY = new AnchorFunction.Middle(); break;
      case TextAnchor.LowerLeft: guiAnchorX = new AnchorFunction.Before(); guiAnchorY = new AnchorFunction.After(); break;
      case TextAnchor.LowerCenter: guiAnchorX = new AnchorFunction.Middle(); guiAnchorY = new AnchorFunction.After(); break;
      case TextAnchor.LowerRight: guiAnchorX = new AnchorFunction.After(); guiAnchorY = new AnchorFunction.After(); break;
    }
  }
}
