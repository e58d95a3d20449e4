/*
 * Local two-player mode names the winner by the stored name of the winning color, and Play Again
 * restarts immediately without any confirmation from the other player.
 */
using UnityEngine;

public class GameSceneGUITwoPlayers : GameSceneGUIStandalone
{
    protected override string ToMessage(GameResult gameResult)
    {
        switch (gameResult)
        {
            case GameResult.blackWin:
                return PlayerInfo.GetPlayerName(PlayerColor.black) + " Won!";
            case GameResult.whiteWin:
                return PlayerInfo.GetPlayerName(PlayerColor.white) + " Won!";
            case GameResult.draw:
                return "Draw Game.";
            default:
                Debug.LogError("Unexpected game result");
                return null;
        }
    }

    protected override void OnPlayAgainYes()
    {
        StartGame();
    }
}
