/// <summary>
/// Turns an anchor point into the left or top edge of an element along one axis: Before uses the
/// point as the edge, Middle centres the element on it, and After ends the element at it.
/// </summary>
public abstract class AnchorFunction
{
  public class Before : AnchorFunction
  {
    public override int GetCoord(int elementPositionScreenPixels, int elementSizeScreenPixels)
    { return elementPositionScreenPixels; }
  }

  public class Middle : AnchorFunction
  {
    /// <summary>
    /// Integer division truncates, so a point of 100 with a size of 31 gives 100 - 15 = 85.
    /// </summary>
    public override int GetCoord(int elementPositionScreenPixels, int elementSizeScreenPixels)
    { return elementPositionScreenPixels - elementSizeScreenPixels/ 2; }
  }

  public class After : AnchorFunction
  {
    public override int GetCoord(int elementPositionScreenPixels, int elementSizeScreenPixels)
    { return elementPositionScreenPixels - elementSizeScreenPixels; }
  }

  public abstract int GetCoord(int elementPositionScreenPixels, int elementSizeScreenPixels);
}
