/// <summary>
/// Three board indices m, n, h, which ToString prints as [m][n][h].
/// </summary>
public struct GameSpaceCoords
{
  public int m;
  public int n;
  public int h;

  public GameSpaceCoords(int m, int n, int h)
  {
    this.m = m;
    this.n = n;
    this.h = h;
  }

  public override string ToString()
  { return "[" + m + "][" + n + "][" + h + ']'; }
}
