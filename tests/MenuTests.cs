/*
 * Walks the menu scenes by pressing buttons by their labels, then checks the loaded scene, the
 * drawn text and the values left in static settings and PlayerPrefs. Play.Start with no index
 * opens the welcome screen, and the tests that pass an index begin on other setup scenes.
 */
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>The menus, through the example's scenes.</summary>
public class MenuTests
{
    [Fact]
    public void WelcomeButtonOpensAISetupAndEscapeDestroysTheAdsAndQuits()
    {
        Play.Start();
        // The 128 px logo on a 480 px short side (limit 240): 2x is 256 and does not fit, 1.5x does.
        Assert.Equal(192, GameObject.Find("Logo").GetComponent<GUITexture>().pixelInset.width);
        Play.Press("Play against artificial intelligence");
        Assert.Equal("AI Setup Screen", Host.LoadedSceneName);
        Play.Press("Back");
        Assert.Equal("Welcome Screen", Host.LoadedSceneName);
        Host.Key(KeyCode.Escape);
        Assert.True(Host.QuitRequested);
        // Escape on the welcome screen both asks to quit and destroys the banner ad.
        Assert.Equal("destroyed", AdsLoader.bannerView.State);
    }

    [Fact]
    public void InstructionsStartWithTheHeaderAndBackReturnsToTheScreenThatOpenedThem()
    {
        Play.Start(3);
        Play.Press("Game Instructions");
        Assert.Equal("Instructions Screen", Host.LoadedSceneName);
        Assert.Contains("3D Checkers is a turn based strategy-puzzle game", Play.Screen);
        Play.Press("Back");
        Assert.Equal("Two Player Setup Screen", Host.LoadedSceneName);
        Play.Press("Game Instructions");
        Host.Key(KeyCode.Escape);
        Assert.Equal("Two Player Setup Screen", Host.LoadedSceneName);
    }

    [Fact]
    public void LevelAndBoardAboveTheFreeMaximumOpenTheFullVersionWindowAndSkipClampsThem()
    {
        Play.Start(1);
        // The second argument picks which of the same-labelled "+" buttons is pressed: three
        // presses on one reach level 4, and two on the other enlarge the board.
        for (int i = 0; i < 3; i++) Play.Press("+", 1);
        Play.Press("+", 2);
        Play.Press("+", 2);
        Assert.Contains("Level 4: \"Supreme Intelligence\"", Play.Screen);
        Play.Press("Start Game!");
        Assert.Contains("AI Level 4: \"Supreme Intelligence\" is available in full version only.", Play.Screen);
        Play.Press("Skip, I'll play against basic AI...");
        // Skip sets both the AI level and the board to 1 and loads the game scene on the next
        // frame.
        Host.Frame();
        Assert.Equal("Game Scene", Host.LoadedSceneName);
        Assert.Equal(1, GameInfo.AILevel);
        Assert.Equal(1, GameDimensions.BoardLevel);
        Assert.Equal("Simple Cyber-Brain", PlayerInfo.GetPlayerName(PlayerColor.black));
    }

    [Fact]
    public void TwoPlayerNamesTypedAreTheNamesTheGameUses()
    {
        Play.Start(3);
        Play.Type("Player 1 Name:", "Ann");
        Play.Type("Player 2 Name:", "Bob");
        Play.Press("Start Game!");
        Host.Frame();
        Assert.Equal("Game Scene", Host.LoadedSceneName);
        Assert.Equal("Ann", Play.Text("White Player Display/Player Name"));
        Assert.Equal("Bob", Play.Text("Black Player Display/Player Name"));
        // The first player's name is also saved in PlayerPrefs under "Name".
        Assert.Equal("Ann", PlayerPrefs.GetString("Name"));
    }

    [Fact]
    public void BestAchievementIsKeptThroughPlayerPrefsAndShownAfterARestart()
    {
        Play.Start(1);
        GameInfo.AILevel = 1;
        GameDimensions.Set(0);
        // A level 1 win on board 0 in 90 turns scores 101900; the draw afterwards returns -1, and
        // the win stays the best, as the message below shows.
        Assert.Equal(101900, BestAchievement.Set(GameResult.whiteWin, 90));
        Assert.Equal(-1, BestAchievement.Set(GameResult.draw, 5));
        BestAchievement.Store(stored => Assert.True(stored));

        // Dropping the in-memory prefs and the cached best score through reflection makes the next
        // start read the saved file, as after a restart.
        PlayerPrefs.Reload();
        foreach (string field in new[] { "highscore", "highscoreLoaded" })
        {
            FieldInfo f = typeof(BestAchievement).GetField(field, BindingFlags.NonPublic | BindingFlags.Static);
            f.SetValue(null, field == "highscore" ? (object)0 : false);
        }
        Play.Start(1);
        Assert.Contains("Your best achievement:  Beating \"Simple Cyber-Brain\" (Small board), in 90 turns.  Score: 101900.", Play.Screen);
    }
}
