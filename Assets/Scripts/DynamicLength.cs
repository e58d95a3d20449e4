/*
 * A length that is a fraction of the longer screen side, capped by a maximum converted from design
 * pixels in the constructor, so DPIHandler.Initialize must already have run.
 */
using UnityEngine;

public class DynamicLength
{
  private float relLengthXY;
  private int maxLengthScreenPixels;

  public DynamicLength(float relLengthXY, int maxSizeDefaultPixels)
  {
    this.relLengthXY = relLengthXY;
    maxLengthScreenPixels = DPIHandler.ToScreenSize(maxSizeDefaultPixels);
  }

  public int GetSizeScreenPixels()
  {
    int maxScreenResolution = Mathf.Max(Screen.width, Screen.height);
    return Mathf.Min((int)(relLengthXY * maxScreenResolution), maxLengthScreenPixels);
  }
}
