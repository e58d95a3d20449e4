using UnityEngine;

/// <summary>
/// Local two-player game on one device; results are named by each color's stored player name.
/// </summary>
public class GameSceneGUITwoPlayers : GameSceneGUIStandalone
{
    protected override string ToMessege(GameResult gameResult)
    {
        switch (gameResult)
        {
            case GameResult.BlackWon:
                return PlayerInfo.GetPlayerName(PlayerColor.Black) + " Won!";
            case GameResult.WhiteWon:
                return PlayerInfo.GetPlayerName(PlayerColor.White) + " Won!";
            case GameResult.Draw:
                return "Draw Game.";
            default:
                Debug.LogError("Unexpected game result");
                return null;
        }
    }

    protected override void OnPlayAgainYes()
    {
        // There is no opponent to ask, so a rematch starts straight away.
        StartGame();
    }
}
