/// <summary>
/// A simple piece always advances one layer in m toward the opponent's side, moving diagonally
/// across n and h.
/// </summary>
public class SimplePiece : GamePiece
{
    //direction in which a simple piece can move
    private int direction;

    public SimplePiece (PlayerColor color, int m, int n, int h) : base(color, m, n, h)
    {    
        // White moves toward increasing m, Black toward decreasing m.
        direction = color.Equals(PlayerColor.white) ? 1 : -1;
    }

    public override GamePiece ClonedCopy()
    {
        return new SimplePiece(GetColor(), coords.m, coords.n, coords.h);
    }

    //returns an array of all coordinates corresponding to available non-hitting moves
    public override GameSpaceCoords[] GetNormalMoves(Board3D boardState)
    {
        //use a dynamic array to store the moves since the exact count is unknown
        TArrayList<GameSpaceCoords> normalMoves = new TArrayList<GameSpaceCoords>(); 

        //go in all available directions
        for (int x = -1; x <= 1; x = x + 2)
        {
            for (int y = -1; y <= 1; y = y + 2)
            {
                int newN = coords.n + x;
                int newH = coords.h + y;

                //check if out of board
                if (newN < 0 || newN >= GameDimensions.N || newH < 0 || newH >= GameDimensions.H)
                    continue;

                // There are four candidate squares, at (m+direction, n±1, h±1).
                PlayerColor space = boardState.Get(coords.m+direction, newN, newH);

                //check if space empty
                if (space.Equals(PlayerColor.empty))
                    normalMoves.Add(new GameSpaceCoords(coords.m+direction, newN, newH));
            }
        }

        //no normal moves available
        if(normalMoves.Length()==0)
        {
            return null;
        }

        //return an array of the dynamic array
        return normalMoves.ToArray();
    }

    //returns an array of all coordinates corresponding to available hitting moves
    public override GameSpaceCoords[] GetHitMoves(Board3D boardState)
    {
        //use a dynamic array to store the moves since the exact count is unknown
        TArrayList<GameSpaceCoords> hitMoves = new TArrayList<GameSpaceCoords>(); 

        //go in all directions
        for (int x = -1; x <= 1; x = x + 2)
        {
            for (int y = -1; y <= 1; y = y + 2)
            {
                int moveN = coords.n + x;
                int moveH = coords.h + y;
                // The jump lands two layers ahead; for example, White at (2,3,3) jumping over
                // (3,4,2) lands on (4,5,1).
                int landingM = coords.m + 2*direction;
                int landingN = coords.n + 2*x;
                int landingH = coords.h + 2*y;

                //check if the landing space is out of board
                if (landingN < 0 || landingN >= GameDimensions.N || landingH < 0 || landingH >= GameDimensions.H || landingM < 0 || landingM >= GameDimensions.M )
                    continue;

                PlayerColor pieceColor = boardState.Get(coords.m+direction, moveN, moveH);
                PlayerColor landingColor = boardState.Get(landingM, landingN, landingH);

                //check if space is the opponents and the one following is empty
                if (pieceColor.Equals(opponentColor) && landingColor.Equals(PlayerColor.empty))
                {
                    hitMoves.Add(new GameSpaceCoords(landingM, landingN, landingH));
                }
            }
        }

        //no moves available
        if(hitMoves.Length()==0)
        {
            return null;
        }
        
        //return an array of the dynamic array
        return hitMoves.ToArray();
    }

    /// <summary>
    /// A simple piece always reports true, and a king always reports false.
    /// </summary>
    public override bool IsSimple()
    {
        return true;
    }
}
