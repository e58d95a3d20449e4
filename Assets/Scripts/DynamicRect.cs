/*
 * Base for rectangles that are recomputed from the current screen on each call.
 */
using UnityEngine;

public abstract class DynamicRect
{
  public abstract Rect GetScreenRect();
  public virtual bool IsBelowDefaultWidth()
  { return false; }
}
