/*
 * Checks the rules on a bare PureGameLogic3D: placement, moves, compulsory and multiple captures,
 * crowning, king range, the draw rule and loss by having no move. Parallel runs are turned off
 * because GameDimensions and Host are static and shared, and the constructor resets the board
 * level that a theory may change.
 */
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The rules, through PureGameLogic3D as the game and the AI use it.</summary>
public class RulesTests
{
    static PureGameLogic3D Position(PlayerColor toMove, params string[] pieces)
    {
        return Positions.SetUp(new PureGameLogic3D(), toMove, pieces);
    }

    static GameSpaceCoords C(int m, int n, int h) { return new GameSpaceCoords(m, n, h); }

    static string[] Destinations(PureGameLogic3D game)
    {
        // Each destination becomes "[m][n][h]->[m][n][h]" and the list is sorted, so the
        // comparisons do not depend on the order the moves are generated in.
        return game.GetAvailableMoves().SelectMany(pm => pm.optionalMoves.Select(d => pm.gamePiece.Coords() + "->" + d)).OrderBy(s => s).ToArray();
    }

    public RulesTests() { GameDimensions.Set(0); }

    /// <summary>
    /// Level 0 gives M=6, 10 pieces per side and 6 white pieces that can move, all to layer
    /// (6-2)/2=2. Level 4 gives M=8, with first moves to layer 3.
    /// </summary>
    [Theory]
    [InlineData(0, 6, 10, 6)]
    [InlineData(4, 8, 27, 9)]
    public void InitialPlacementPutsWhiteLowAndBlackHighWithMovesForTheFirstPlayer(int boardLevel, int m, int piecesPerSide, int movablePieces)
    {
        GameDimensions.Set(boardLevel);
        PureGameLogic3D game = new PureGameLogic3D(PlayerColor.white);
        Assert.Equal(m, GameDimensions.M);
        Assert.Equal(piecesPerSide, game.SimpleWhitePiecesCount());
        Assert.Equal(piecesPerSide, game.SimpleBlackPiecesCount());
        Assert.Equal(2 * piecesPerSide, game.InitialPiecesCount());
        GamePieceMoves[] moves = game.GetAvailableMoves();
        Assert.Equal(movablePieces, moves.Length);
        Assert.All(moves, pm => Assert.Equal(PlayerColor.white, pm.gamePiece.GetColor()));
        Assert.All(moves.SelectMany(pm => pm.optionalMoves), d => Assert.Equal((m - 2) / 2, d.m));
        Assert.False(game.IsHitMove());
    }

    [Fact]
    public void SimplePieceMovesOneLayerForwardDiagonallyAndPassesTheTurn()
    {
        PureGameLogic3D game = Position(PlayerColor.white, "W 1 1 2", "B 4 1 2");
        // A simple piece on layer 1 reaches layer 2 with n and h each changed by one, which gives
        // four targets.
        Assert.Equal(new[] { "[1][1][2]->[2][0][1]", "[1][1][2]->[2][0][3]", "[1][1][2]->[2][2][1]", "[1][1][2]->[2][2][3]" }, Destinations(game));
        Assert.Null(game.MovePiece(C(1, 1, 2), C(2, 2, 3)));
        Assert.Equal(PlayerColor.black, game.CurrentPlayer());
        Assert.All(game.GetAvailableMoves().SelectMany(pm => pm.optionalMoves), d => Assert.Equal(3, d.m));
    }

    [Fact]
    public void CaptureIsCompulsoryAndRemovesTheJumpedPiece()
    {
        // White 1,1,1 jumps black 2,2,2 and lands on 3,3,3. Because the capture is compulsory, it
        // is the only destination. Afterwards 3 pieces remain: two white and black 5,0,0.
        PureGameLogic3D game = Position(PlayerColor.white, "W 1 1 1", "W 0 3 1", "B 2 2 2", "B 5 0 0");
        Assert.True(game.IsHitMove());
        Assert.Equal(new[] { "[1][1][1]->[3][3][3]" }, Destinations(game));
        Assert.Null(game.MovePiece(C(1, 1, 1), C(3, 3, 3)));
        Assert.Equal(1, game.SimpleBlackPiecesCount());
        Assert.Equal(3, game.PiecesCount());
    }

    [Fact]
    public void MultipleJumpGoesOnWithTheSamePiece()
    {
        PureGameLogic3D game = Position(PlayerColor.white, "W 0 1 1", "B 1 2 2", "B 3 2 2", "B 5 0 0");
        // The first jump, over 1,2,2, returns a non-null follow-up that can only go over 3,2,2 to
        // 4,1,1. The turn stays with white until MovePiece returns null.
        GamePieceMoves next = game.MovePiece(C(0, 1, 1), C(2, 3, 3));
        Assert.NotNull(next);
        Assert.Equal("[2][3][3]", next.gamePiece.Coords().ToString());
        Assert.Equal(new[] { "[4][1][1]" }, next.optionalMoves.Select(d => d.ToString()).ToArray());
        Assert.Equal(PlayerColor.white, game.CurrentPlayer());
        Assert.Null(game.MovePiece(C(2, 3, 3), C(4, 1, 1)));
        Assert.Equal(PlayerColor.black, game.CurrentPlayer());
        Assert.Equal(1, game.SimpleBlackPiecesCount());
    }

    [Fact]
    public void CrowningOnTheLastLayerEndsTheTurn()
    {
        PureGameLogic3D game = Position(PlayerColor.white, "W 4 1 1", "B 3 3 3");
        // With M=6, layer 5 is the last, so reaching it crowns the piece and ends the turn.
        Assert.Null(game.MovePiece(C(4, 1, 1), C(5, 2, 2)));
        Assert.Equal(1, game.KingWhitePiecesCount());
        Assert.Equal(0, game.SimpleWhitePiecesCount());
        Assert.Equal(PlayerColor.black, game.CurrentPlayer());
    }

    [Fact]
    public void KingMovesSeveralCellsAlongTheSpaceDiagonalsUntilBlocked()
    {
        PureGameLogic3D game = Position(PlayerColor.white, "WK 0 0 0", "B 3 3 3", "B 5 3 0");
        // The king's path stops at 2,2,2 because black stands on 3,3,3. After one move that
        // captures nothing, 9 static turns are left.
        Assert.Equal(new[] { "[0][0][0]->[1][1][1]", "[0][0][0]->[2][2][2]" }, Destinations(game));
        Assert.Null(game.MovePiece(C(0, 0, 0), C(2, 2, 2)));
        Assert.Equal(9, game.GetNumberOfStaticTurnsLeft());
    }

    [Fact]
    public void FiveRoundsOfKingMovesWithoutCaptureEndInADraw()
    {
        PureGameLogic3D game = Position(PlayerColor.white, "WK 0 0 0", "BK 5 3 0");
        GameSpaceCoords[] white = { C(1, 1, 1), C(0, 0, 0) }, black = { C(4, 2, 1), C(5, 3, 0) };
        for (int turn = 0; turn < 9; turn++)
        {
            Assert.False(game.IsFinished());
            GameSpaceCoords[] path = turn % 2 == 0 ? white : black;
            // Turns 0 and 1 move each side out of its corner, turns 2 and 3 move it back, and so
            // on. Before each of the nine moves the game is unfinished, and after the ninth it is
            // a draw with no moves left.
            int step = turn / 2 % 2;
            game.MovePiece(path[1 - step], path[step]);
        }
        Assert.Equal(GameResult.draw, game.GetResult());
        Assert.Null(game.GetAvailableMoves());
    }

    [Fact]
    public void SideThatCannotMoveLoses()
    {
        // After black's move, white 4,0,0 cannot move: 5,1,1 is occupied, the jump would land on
        // layer 6, off the board, and the other steps need n or h equal to -1.
        PureGameLogic3D game = Position(PlayerColor.black, "W 4 0 0", "B 5 1 1", "B 3 3 3");
        Assert.Null(game.MovePiece(C(3, 3, 3), C(2, 2, 2)));
        Assert.True(game.IsFinished());
        Assert.Equal(GameResult.blackWin, game.GetResult());
    }
}
