/*
 * Rewrites a game's private state by reflection to set up a position. Every piece is first removed
 * from board3d, from the display and from its player's list. The pieces that were passed in are
 * then parsed, placed and drawn. Finally the king counts, the side to move and the initial count
 * are set, and the available moves are computed again.
 */
using System.Collections;
using System.Reflection;

/// <summary>Sets a game's pieces, e.g. "W 1 1 2" or "BK 3 2 2" (m n h), and the side to move; the board's display follows.</summary>
public static class Positions
{
    /// <summary>
    /// Field looks on PureGameLogic3D itself, while Call looks the method up on the game's runtime
    /// type.
    /// </summary>
    static FieldInfo Field(string name) { return typeof(PureGameLogic3D).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance); }
    static object Call(PureGameLogic3D game, string method, params object[] args)
    {
        return game.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(game, args);
    }

    public static T SetUp<T>(T game, PlayerColor toMove, params string[] pieces) where T : PureGameLogic3D
    {
        GamePiece[][][] board = (GamePiece[][][])Field("board3d").GetValue(game);
        ArrayList[] lists = (ArrayList[])Field("playersPieces").GetValue(game);
        foreach (ArrayList list in lists)
        {
            foreach (GamePiece old in list)
            {
                // The old piece's own coordinates clear its cell before the display drops it.
                board[old.mCoord()][old.nCoord()][old.hCoord()] = null;
                Call(game, "RemoveFromDisplayIfNeeded", old);
            }
            // Clearing happens after the inner loop, because changing the list while it is
            // enumerated would break the foreach.
            list.Clear();
        }
        int[] kings = new int[2];
        foreach (string p in pieces)
        {
            string[] f = p.Split(' ');
            // "BK 3 2 2" gives black, a king (it ends in K), and m=3, n=2, h=2. Any first letter
            // other than 'W' means black.
            PlayerColor c = f[0][0] == 'W' ? PlayerColor.white : PlayerColor.black;
            int m = int.Parse(f[1]), n = int.Parse(f[2]), h = int.Parse(f[3]);
            GamePiece piece = f[0].EndsWith("K") ? new KingPiece(c, m, n, h) : new SimplePiece(c, m, n, h);
            board[m][n][h] = piece;
            // Lists and king counts are indexed by the PlayerColor's numeric value.
            lists[(int)c].Add(piece);
            if (!piece.IsSimple()) kings[(int)c]++;
            Call(game, "DrawInDisplayIfNeeded", piece);
        }
        Field("kingPiecesCount").SetValue(game, kings);
        Field("currentPlayer").SetValue(game, toMove);
        // The initial count becomes the size of the set-up position, not of a full starting board.
        Field("initialPiecesCount").SetValue(game, game.PiecesCount());
        // Runs last because the available moves depend on both the board and the side to move.
        Call(game, "CalculateAvailableMoves");
        return game;
    }

    public static void SetStaticTurns(PureGameLogic3D game, int count) { Field("staticTurnsCount").SetValue(game, count); }
}
