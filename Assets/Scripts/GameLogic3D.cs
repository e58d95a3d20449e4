using UnityEngine;

//class representing the game state and is responsible for managing the model and displayed objects
public class GameLogic3D : PureGameLogic3D
{
    private Board3DRenderer renderer;

    //helper variable that saves the rendered selection cube in order to be able to turn its highlight off later
    GamePiece highlightedPiece;

    public GameLogic3D(PlayerColor firstPlayer, Board3DRenderer boardRenderer) : base(firstPlayer)
    {
        renderer = boardRenderer;
        // Every piece already on the base board gets its displayed object at construction.
        RenderBoard();
    }

    //update the visual representation of a 3d-array board display
    private void RenderBoard()
    {       
        for (int m = 0; m < GameDimensions.M; m ++)
        {
            for (int n = 0; n < GameDimensions.N; n++)
            {
                for (int h = 0; h < GameDimensions.H; h++)
                {
                    // Null entries are empty spaces on the board.
                    if (board3d[m][n][h] != null)
                    {
                        DrawInDisplayIfNeeded(board3d[m][n][h]);
                    }
                }
            }
        }
    }

    protected override void DrawInDisplayIfNeeded(GamePiece gamePiece)
    {
        renderer.Draw(gamePiece);
    }

    protected override void RefreshInDisplayIfNeeded(GamePiece gamePiece)
    {
        renderer.Refresh(gamePiece);
    }

    protected override void RemoveFromDisplayIfNeeded(GamePiece gamePiece)
    {
        renderer.Remove(gamePiece);
    }

    //methods that switch the highlight of a game piece off/on
    public void TurnOnHighlight(GameSpaceCoords coords)
    {
        // Expects a piece at these coordinates; an empty space would fail on the next line.
        highlightedPiece = board3d[coords.m][coords.n][coords.h];
        highlightedPiece.GetDisplayedObject().SendMessage("TurnOn");
    }

    public void TurnOffHighlight()
    {
        // Expects a preceding TurnOnHighlight call, since highlightedPiece is null otherwise.
        highlightedPiece.GetDisplayedObject().SendMessage("TurnOff");
        highlightedPiece = null;
    }
}
