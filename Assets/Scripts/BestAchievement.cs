/*
 * Keeps one best score packed into an int. It is loaded from PlayerPrefs on the first Awake,
 * raised by Set, written by Store and turned back into text by Decode.
 */
using UnityEngine;

public class BestAchievement : MonoBehaviour {

    public delegate void CallBackFunc(bool success);

    private const int drawValue = 200;
    private const int boardLevelFactor = 10000;  
    private const int aiLevelFactor = 100000; 
    private const bool accessPermitted = true;
    private const bool accessChecked = true;
    public const string platform = "Device";
    private static CallBackFunc callBack;
    /// <summary>
    /// Packed layout: AI level in the hundred-thousands, board level plus one in the ten-thousands,
    /// minus a round cost. 0 shows as no record and 200 as a draw.
    /// </summary>
    private static int highscore = 0;
    private static bool highscoreLoaded;

    void Awake() {
        if (!highscoreLoaded) {
            LoadHighscore();
        }
    }

    public static bool Ready() {
        return highscoreLoaded && accessChecked;
    }

    public static string Get() {
        return Decode(highscore);
    }

    /// <summary>
    /// Only raises the in-memory record and returns it, otherwise -1; Store must be called
    /// afterwards to persist it.
    /// </summary>
    public static int Set(GameResult gameResult, int noOfRounds) {
        int score = Encode(gameResult, noOfRounds);
        
        if (score > highscore) {
            highscore = score;
            return score;
        }

        return -1;
    }

    public static bool StorePermitted() {
        return accessPermitted;
    }

    public static void GainStoreAccess(CallBackFunc callBackFunc) {
    }

    public static void Store(CallBackFunc callBackFunc) {
        PlayerPrefs.SetInt("Highscore", highscore);
        PlayerPrefs.Save();
        // The callback runs synchronously, always with true.
        callBackFunc(true);
    }

    private static int Encode(GameResult gameResult, int noOfRounds) {
        // A black win encodes to 0, the same value Decode shows as N/A.
        if (gameResult.Equals(GameResult.blackWin)) {
            return 0;
        }
        if (gameResult.Equals(GameResult.draw)) {
            return drawValue;
        }

        // Rounds cost 100 each up to 80, 10 each for rounds 81–200 and 1 each for rounds 201–700,
        // so the cost tops out at 9700 and stays inside the ten-thousands digit. Example: AI level
        // 2, board level 1 and 50 rounds give 200000 + 20000 − 5000 = 215000.
        int turnScore = 100 * Mathf.Min(noOfRounds, 80)
                        + 10 * Mathf.Clamp(noOfRounds - 80, 0, 120)
                        + Mathf.Clamp(noOfRounds - 200, 0, 500);

        return GameInfo.AILevel * aiLevelFactor
                + (GameDimensions.BoardLevel + 1) * boardLevelFactor
                - turnScore;
    }

    private static string Decode(int score) {
        if (score == 0) {
            return "N/A";
        }
        if (score == drawValue) {
            return "Draw.";
        }

        // Inverts Encode: 215000 gives level 2, 15000 / 10000 = board level 1, turnScore 10000 −
        // 5000 = 5000, and turnEff 5000 / 100 = 50 rounds.
        int level = score / aiLevelFactor;
        int boardLevel = (score % aiLevelFactor) / boardLevelFactor;
        int turnScore = boardLevelFactor - score % boardLevelFactor;
        int turnEff = Mathf.Min(turnScore, 8000) / 100
                    + Mathf.Clamp(turnScore - 8000, 0, 1200) / 10
                    + Mathf.Max(turnScore - 9200, 0);
        // Shows the level name from its first double quote onward and the board name up to its
        // first space.
        int levelNameSubStringBegin = GameInfo.AILevelNames[level].IndexOf('"');
        int boardNameSubStringEnd = GameDimensions.boardNames[boardLevel].IndexOf(' ');

        return "Beating " + GameInfo.AILevelNames[level].Substring(levelNameSubStringBegin) +
               " (" + GameDimensions.boardNames[boardLevel].Substring(0, boardNameSubStringEnd) +" board), in " +
               turnEff + " turns.  Score: "+ score + '.';
    }

    private static void CheckAccess() {
    }

    private static void LoadHighscore() {
        highscore = PlayerPrefs.GetInt("Highscore", 0);
        highscoreLoaded = true;
    }
}
