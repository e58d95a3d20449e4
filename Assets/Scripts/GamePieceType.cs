/// <summary>
/// The two kinds of game piece: simple or king.
/// </summary>
public enum GamePieceType
{
  simplePiece,
  kingPiece
}
