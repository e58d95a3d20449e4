/// <summary>
/// Holds the current board size M, N, H as mutable statics, starting at the smallest board. Set
/// copies the entry at a board level from the supported list, whose entries are in (m, n, h) order,
/// while the board names print M X H X N. Levels run from 0 to MaxBoardLevel, which is taken from
/// the name list, so the two lists must stay the same length.
/// </summary>
public class GameDimensions
{
  public const int defaultM = 6;
  public const int defaultN = 4;
  public const int defaultH = 5;

  public static int M = defaultM;
  public static int N = defaultN;
  public static int H = defaultH;

  private static int s_boardLevel = 0;

  public static string[] boardNames = { 
    "Small (" + defaultM + "X" + defaultH + "X" + defaultN + " Board)",
    "Medium (" + defaultM + "X" + defaultH + "X" + 5 + " Board)",
    "Large (" + defaultM + "X" + 6 + "X" + 5 + " Board)",
    "X-Large (" + 6 + "X" + 6 + "X" + 6 + " Board)",
    "Insane (" + 8 + "X" + 6 + "X" + 6 + " Board)"
  };

  private static GameSpaceCoords[] supportedDimensions = { 
    new GameSpaceCoords(6, 4, 5),
    new GameSpaceCoords(6, 5, 5),
    new GameSpaceCoords(6, 5, 6),
    new GameSpaceCoords(6, 6, 6),
    new GameSpaceCoords(8, 6, 6),
  };

  public static int BoardLevel
  {
    get { return s_boardLevel; }
  }

  public static void Set(int boardLevel)
  {
    s_boardLevel = boardLevel;
    M = supportedDimensions[boardLevel].m;
    N = supportedDimensions[boardLevel].n;
    H = supportedDimensions[boardLevel].h;
  }

  public static int MaxBoardLevel
  {
    get { return boardNames.Length - 1; }
  }
}
