/// <summary>
/// Outcome of a game, with notFinished for a game still in progress.
/// </summary>
public enum GameResult
{
  blackWin,
  whiteWin,
  draw,
  notFinished
}
