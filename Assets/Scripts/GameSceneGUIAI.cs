/*
 * Runs the end of a game against the AI, in which the human plays white. On a win, GameEndContent
 * records the result, then either stores the high score at once or asks whether to keep it. It
 * also sets up the next challenge: the next AI level, otherwise the next board, within the free or
 * full version's limits. phase decides what Yes and No mean, the store callbacks re-enable the
 * buttons, and PlayAgain applies the chosen upgrade before reloading.
 */
using UnityEngine;

public class GameSceneGUIAI : GameSceneGUIStandalone {

    /// <summary>
    /// Set by NextChallengeQuestion and read by PlayAgain; an AI upgrade takes precedence over a
    /// board upgrade.
    /// </summary>
    private bool nextGameUpgradeAI = false;
    private bool nextGameUpgradeBoard = false;
    private EndWindowPhase phase;
    private enum EndWindowPhase {
        UserAskedToKeepHighscore,
        Done
    }

    protected override string ToMessage(GameResult gameResult) {
        switch (gameResult) {
            case GameResult.whiteWin:
                return GameInfo.AILevel < GameInfo.MaxAILevel ? "You Won!" : "You Won!!!";
            case GameResult.blackWin:
                return "You Lost...";
            case GameResult.draw:
                return "Draw Game.";
            default:
                Debug.LogError("Unexpected game result");
                return null;
        }
    }

    protected override string GameEndContent(GameResult gameResult, int noOfRounds) {
        // Called for every result; a position of -1 is treated below as no new high score.
        int position = BestAchievement.Set(gameResult, noOfRounds);
        string contentMiddle;

        if ( gameResult.Equals(GameResult.whiteWin) )
        {
            currentMsgWindowRect = bigMsgWindowRect;

            string contentFirstLine;
            string contentSpace;

            if ( GameInfo.AILevel == 0 ) {
                contentFirstLine = "Nice job!\n";
                contentSpace = "\n";
            } else if (GameInfo.AILevel == 1) {
                contentFirstLine = "Nice job!\n";
                contentSpace = "  Well done!!!\n";
            } else if (GameInfo.AILevel < GameInfo.MaxAILevel) {
                contentFirstLine = "Amazing!!!\n";
                contentSpace = "  That was a brilliant game!!!\n";
            } else {
                contentFirstLine = "Amazing!!! Insane!!!\n";
                contentSpace = "  Almost no one can beat this level!!!\n";
            }

            string contentPointsInfo;
            string contentQuestion;
            string aiLevelMessage = GameInfo.AILevelNames[GameInfo.AILevel];
            // Each AI level name must contain a double quote, and the text from it to the end is
            // used, so a name like Level 2 "Fox" gives You have beaten "Fox" in 30 turns.
            int quote = aiLevelMessage.IndexOf('"');
            contentMiddle = "You have beaten " + aiLevelMessage.Substring(quote) 
                    + " in " + noOfRounds + " turns.";
            if ( position != -1 ) {
                contentPointsInfo = "\nYour new high score is " + position + ".\n";
                // If permission is already granted, the score is stored at once and Yes/No stay
                // disabled until StoreCompleted; otherwise the user is asked first and phase waits
                // for the answer.
                if (BestAchievement.StorePermitted()) {
                    enableYesNoButtons = false;
                    BestAchievement.Store(StoreCompleted);
                    contentQuestion = NextChallengeQuestion();
                    phase = EndWindowPhase.Done;
                } else {
                    contentQuestion = "\nKeep high score in " + BestAchievement.platform + '?';
                    phase = EndWindowPhase.UserAskedToKeepHighscore;
                }
            } else {
                contentPointsInfo = string.Empty;
                contentQuestion = NextChallengeQuestion();
                phase = EndWindowPhase.Done;
            }

            // For AI level 0 with no new high score this reads Nice job!, then the beaten line, a
            // blank line and the next-challenge question.
            return contentFirstLine + contentMiddle + contentSpace + contentPointsInfo + contentQuestion;
        } else {
            currentMsgWindowRect = msgWindowRect;
            phase = EndWindowPhase.Done;
            return contentPlayAgain;
        }
    }

    /// <summary>
    /// The success flag is ignored; the buttons come back either way.
    /// </summary>
    private void StoreCompleted(bool success) {
        enableYesNoButtons = true;
    }

    private string NextChallengeQuestion() {
        // && binds tighter than ||, so each side pairs one version with its own limit: free caps
        // the AI at MaxAiLevelEnabledInFreeVersion and full at MaxAILevel. The next board is
        // offered only when the AI level is capped.
        if ( GameInfo.IsFreeVersion && GameInfo.AILevel < GameInfo.MaxAiLevelEnabledInFreeVersion
                || !GameInfo.IsFreeVersion && GameInfo.AILevel < GameInfo.MaxAILevel ) {
            nextGameUpgradeAI = true;
            string aiLevelMessage = GameInfo.AILevelNames[GameInfo.AILevel + 1];
            int quote = aiLevelMessage.IndexOf('"');
            string content = "\n" + "Next challenge: Beat " + 
                    aiLevelMessage.Substring(quote) + ".";
            content += "\nPlay Game?";
            return content;
        }
        else if ( GameInfo.IsFreeVersion && GameDimensions.BoardLevel < GameInfo.MaxBoardLevelEnabledInFreeVersion
                || !GameInfo.IsFreeVersion && GameDimensions.BoardLevel < GameDimensions.MaxBoardLevel) {
            nextGameUpgradeBoard = true;
            string boardLevelMessage = GameDimensions.boardNames[GameDimensions.BoardLevel + 1];
            // Each board name must contain a space, and the word before it is quoted, so Classic
            // 8x8 gives Crack the "Classic" board.
            int space = boardLevelMessage.IndexOf(' ');
            string content = "\n" + "Next challenge: Crack the \"" + 
                    boardLevelMessage.Substring(0, space) + "\" board.";
            content += "\nPlay Game?";
            return content;
        } else {
            return contentPlayAgain;
        }
    }

    /// <summary>
    /// In the Done phase Yes starts the next game; while the user is being asked to keep the score,
    /// Yes requests store access and leaves the buttons disabled until StorePermissionAnswered.
    /// </summary>
    protected override void OnPlayAgainYes()
    {
        switch (phase) {
            case EndWindowPhase.Done:
                PlayAgain();
                break;
            case EndWindowPhase.UserAskedToKeepHighscore:
                enableYesNoButtons = false;
                BestAchievement.GainStoreAccess(StorePermissionAnswered);
                break;
        }
    }

    /// <summary>
    /// On success the buttons stay disabled until StoreCompleted; on refusal they return at once.
    /// Either way the window reopens with an empty title and the next-challenge question.
    /// </summary>
    private void StorePermissionAnswered(bool success) {
        if ( success ) {
            BestAchievement.Store(StoreCompleted);
        } else {
            enableYesNoButtons = true;
        }
        phase = EndWindowPhase.Done;
        PopUpGameEndWindow(string.Empty, NextChallengeQuestion());
    }

    /// <summary>
    /// Applies at most one upgrade: the AI level, with the black player's name reset to the AI
    /// name, otherwise the board level.
    /// </summary>
    private void PlayAgain() {
        if (nextGameUpgradeAI) {
            GameInfo.AILevel++;
            PlayerInfo.SetPlayerName( PlayerColor.black, GameInfo.AIPlayerName, false );
        }
        else if (nextGameUpgradeBoard) {
            GameDimensions.Set( GameDimensions.BoardLevel + 1 );
        }
        StartGame();
    }

    /// <summary>
    /// While the user is being asked to keep the score, No declines storing and moves on to the
    /// next-challenge question instead of exiting.
    /// </summary>
    protected override void OnPlayAgainNo()
    {
        switch (phase) {
            case EndWindowPhase.Done:
                base.OnPlayAgainNo();
                break;
            case EndWindowPhase.UserAskedToKeepHighscore:
                phase = EndWindowPhase.Done;
                PopUpGameEndWindow(string.Empty, NextChallengeQuestion());
                break;
        }
    }
}
