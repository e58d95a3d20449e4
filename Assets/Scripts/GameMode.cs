/// <summary>
/// Game modes, counted separately by GameCounter and stored in GameInfo.gameMode.
/// </summary>
public enum GameMode
{
  AI,
  network,
  twoPlayers
}
