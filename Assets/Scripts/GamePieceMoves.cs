//a wrapper class holding a GamePiece and all its optional moves
public class GamePieceMoves
{
    public GamePiece gamePiece;
    public GameSpaceCoords[] optionalMoves;

    public GamePieceMoves (GamePiece gamePiece, GameSpaceCoords[] optionalMoves)
    {
        this.gamePiece = gamePiece;
        this.optionalMoves = optionalMoves;
    }
}
