/*
 * Plays local checkers games through the game scene with no renderer. GameScene starts a game
 * against the computer or between two players, SetUp replaces the board with listed pieces and
 * names whose turn it is, and Click presses a piece or a move marker given by three board
 * coordinates. Results are read back as text: GameScene.Pieces and GameScene.Markers list what is
 * on the board, Play.Text reads a named display, and Play.Screen holds what is drawn, windows
 * included. Anything that waits on time or on a later frame, such as the computer's answer or an
 * end window, needs Host.RunSeconds or Host.Frame before it is checked.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Local games in the example's Game Scene, played by clicks.</summary>
public class GameTests
{
    [Fact]
    public void HumanPicksAndMovesThenTheComputerAnswers()
    {
        GameScene.StartAI();
        Assert.Equal("Your Turn", Play.Text("Player Turn"));
        GameScene.Click("piece", 1, 1, 2);
        // From 1 1 2 each marker is one step up in the first coordinate and one step either way in
        // the other two: 1+1 = 2, 1±1 gives 0 and 2, and 2±1 gives 1 and 3, so there are four
        // squares.
        Assert.Equal("2 0 1, 2 0 3, 2 2 1, 2 2 3", GameScene.Markers);
        Assert.Contains("white (picked) 1 1 2", GameScene.Pieces);
        GameScene.Click("marker", 2, 2, 3);
        Assert.Equal("", GameScene.Markers);
        Assert.Contains("white 2 2 3", GameScene.Pieces);
        Assert.Equal("Dumb Machine Turn", Play.Text("Player Turn"));
        string before = GameScene.Pieces;
        // Three seconds give the computer time to answer; the piece list must differ afterwards
        // and black must still have 10 pieces.
        Host.RunSeconds(3);
        Assert.Equal("Your Turn", Play.Text("Player Turn"));
        Assert.NotEqual(before, GameScene.Pieces);
        Assert.Equal(10, GameScene.Pieces.Split(", ").Count(p => p.StartsWith("black")));
        // Any Debug.LogError call during the game would have left an entry in Host.Errors.
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ComputerTakesTheDoubleJumpOverTheSingleCapture()
    {
        GameScene.StartAI(aiLevel: 1);
        // Each piece is a colour letter, K for a king, then three coordinates, and black is to
        // move at AI level 1. Black 4 1 1 can jump 3 2 2 to 2 3 3 and then 1 2 2 to 0 1 1, where
        // it is crowned, while 4 2 4 could only jump 3 1 3 to 2 0 2; the expected list shows the
        // double jump was taken.
        GameScene.SetUp(PlayerColor.black, "W 3 2 2", "W 1 2 2", "W 3 1 3", "W 0 3 1", "B 4 1 1", "B 4 2 4", "B 5 0 0");
        Host.RunSeconds(4);
        Assert.Equal("black 4 2 4, black 5 0 0, black king 0 1 1, white 0 3 1, white 3 1 3", GameScene.Pieces);
    }

    [Fact]
    public void MultipleJumpKeepsTheSamePieceThroughClicks()
    {
        GameScene.StartAI();
        GameScene.SetUp(PlayerColor.white, "W 0 1 1", "W 0 3 3", "B 1 2 2", "B 3 2 2", "B 5 3 0");
        Assert.Equal("You can capture an opponent game piece in this turn!", Play.Text("Messages"));
        GameScene.Click("piece", 0, 1, 1);
        // The first jump goes from 0 1 1 over black 1 2 2 to 2 3 3; the only further jump, over
        // black 3 2 2, is offered as the single marker 4 1 1.
        GameScene.Click("marker", 2, 3, 3);
        Assert.Equal("You can capture another game piece!", Play.Text("Messages"));
        Assert.Equal("4 1 1", GameScene.Markers);
        Assert.Contains("white (picked) 2 3 3", GameScene.Pieces);
        // Unlike a plain pick, a click off the board in the middle of a multiple jump keeps the
        // piece and its marker.
        Host.ClickAt(new Vector2(5, 5));
        Assert.Equal("4 1 1", GameScene.Markers);
        GameScene.Click("marker", 4, 1, 1);
        Assert.Equal("black 5 3 0, white 0 3 3, white 4 1 1", GameScene.Pieces);
        // Only black 5 3 0 is left after both captures.
        Assert.Equal("1", Play.Text("Black Player Display/Info/Simple Pieces Count"));
        Assert.Equal("Dumb Machine Turn", Play.Text("Player Turn"));
    }

    [Fact]
    public void ClickOffTheBoardCancelsAPick()
    {
        GameScene.StartAI();
        GameScene.Click("piece", 1, 1, 2);
        Assert.NotEqual("", GameScene.Markers);
        Host.ClickAt(new Vector2(5, 5));
        Host.Frame();
        Assert.Equal("", GameScene.Markers);
        Assert.DoesNotContain("picked", GameScene.Pieces);
        // A new pick after the cancel shows only its own markers: of the four diagonal squares
        // from 1 3 4, only 2 2 3 is offered.
        GameScene.Click("piece", 1, 3, 4);
        Assert.Equal("2 2 3", GameScene.Markers);
    }

    [Fact]
    public void EndWindowNamesTheResultAndYesPlaysTheNextChallenge()
    {
        GameScene.StartAI(aiLevel: 0);
        // White 2 1 1 jumps black 3 2 2 to 4 3 3 and takes black's last piece, so the game ends
        // before a full turn is played, hence "0 turns".
        GameScene.SetUp(PlayerColor.white, "W 2 1 1", "B 3 2 2");
        GameScene.Click("piece", 2, 1, 1);
        GameScene.Click("marker", 4, 3, 3);
        Host.Frame();
        Assert.Contains("+-- window: You Won! --", Play.Screen);
        Assert.Contains("You have beaten \"Dumb Machine\" in 0 turns.", Play.Screen);
        Assert.Contains("Next challenge: Beat \"Simple Cyber-Brain\".", Play.Screen);
        // Yes after a win raises the AI level from 0 to 1 and restarts on a full board of 20
        // pieces.
        Play.Press("Yes");
        Host.Frame();
        Assert.Equal(1, GameInfo.AILevel);
        Assert.Equal("Simple Cyber-Brain", Play.Text("Black Player Display/Player Name"));
        Assert.Equal(20, GameScene.Pieces.Split(", ").Length);

        // Black, the computer, now jumps 4 1 1 over white's only piece within the four seconds.
        GameScene.SetUp(PlayerColor.black, "W 3 2 2", "B 4 1 1");
        Host.RunSeconds(4);
        Assert.Contains("+-- window: You Lost... --", Play.Screen);
        Assert.Contains("Do you want to play again?", Play.Screen);
        Play.Press("No");
        Assert.Equal("AI Setup Screen", Host.LoadedSceneName);
    }

    [Fact]
    public void DrawWarningsCountTheLastStaticTurns()
    {
        GameScene.StartAI();
        GameScene.SetUp(PlayerColor.white, "WK 0 0 0", "BK 5 3 0");
        // SetStaticTurns sets the count of turns without a capture, and the NextTurn message makes
        // the board choose its warning from that count.
        Positions.SetStaticTurns(GameScene.Logic, 6);
        GameScene.Board.SendMessage("NextTurn");
        Assert.Equal("Note: 2 turns before announcing a draw.\nA player must capture an opponent game piece to avoid a draw.", Play.Text("Messages"));
        Positions.SetStaticTurns(GameScene.Logic, 9);
        GameScene.Board.SendMessage("NextTurn");
        Assert.Equal("Note: Last turn before announcing a draw.\nYou must move an ordinary game piece to avoid a draw.", Play.Text("Messages"));
    }

    [Fact]
    public void MessagesWrapToTheScreenWidthInPortrait()
    {
        GameScene.StartAI();
        // At 480 px wide and 160 dpi the message no longer fits on one line and breaks after
        // "game".
        Host.SetScreen(480, 800, 160, ScreenOrientation.Portrait);
        Host.Frame();
        GameObject.Find("Display").SendMessage("PrintMessage", "You can capture an opponent game piece in this turn!");
        Assert.Equal("You can capture an opponent game\npiece in this turn!", Play.Text("Messages"));
    }

    [Fact]
    public void TwoPlayersMoveInTurnFromARandomFirstPlayerAndYesReplays()
    {
        // Seed 2 fixes the random first player, but the test still reads it from the turn display;
        // Ann plays white and Bob black.
        GameScene.StartTwoPlayers("Ann", "Bob", seed: 2);
        string first = Play.Text("Player Turn") == "Ann Turn" ? "Ann" : "Bob";
        Assert.Equal(first + " was randomly chosen to make the first move.", Play.Text("Messages"));
        bool whiteFirst = first == "Ann";
        // White moves 1 1 2 to 2 2 3, black moves 4 2 1 to 3 3 2, each one step toward the other
        // side.
        GameScene.Click("piece", whiteFirst ? 1 : 4, whiteFirst ? 1 : 2, whiteFirst ? 2 : 1);
        GameScene.Click("marker", whiteFirst ? 2 : 3, whiteFirst ? 2 : 3, whiteFirst ? 3 : 2);
        Assert.Equal((whiteFirst ? "Bob" : "Ann") + " Turn", Play.Text("Player Turn"));

        // Black to move: Bob's piece jumps white's only piece and wins.
        GameScene.SetUp(PlayerColor.black, "W 3 2 2", "B 4 1 1");
        GameScene.Click("piece", 4, 1, 1);
        GameScene.Click("marker", 2, 3, 3);
        Host.Frame();
        Assert.Contains("+-- window: Bob Won! --", Play.Screen);
        Play.Press("Yes");
        Host.Frame();
        Assert.Equal(20, GameScene.Pieces.Split(", ").Length);
    }

    [Fact]
    public void DragTurnsTheViewDoubleClickResetsItAndTheWindowsOpen()
    {
        GameScene.StartAI();
        Vector3 start = Camera.main.transform.position;
        // A 40 px horizontal drag turns the camera, so its x must change by more than the
        // two-decimal precision.
        Host.Drag(new Vector2(40, 0));
        Assert.NotEqual(start.x, Camera.main.transform.position.x, 2);
        // A double click, click count 2, at the screen centre puts the camera back exactly where
        // it started.
        Host.ClickAt(new Vector2(400, 240), 2);
        Assert.Equal(start.ToString(), Camera.main.transform.position.ToString());
        Play.Press("?");
        Assert.Contains("+-- window: Instructions --", Play.Screen);
        Play.Press("Hide");
        Play.Press("Upgrade!");
        Assert.Contains("Enjoying this game? Upgrade to the full, ad free version!", Play.Screen);
        Play.Press("Cancel");
        Assert.DoesNotContain("+-- window", Play.Screen);
    }

    [Fact]
    public void F10SavesNumberedScreenshots()
    {
        // Screenshots are written to the current directory, so it is switched to an empty
        // temporary directory and restored in finally for the tests that follow.
        string dir = Directory.CreateTempSubdirectory().FullName, cwd = Environment.CurrentDirectory;
        try
        {
            Environment.CurrentDirectory = dir;
            GameScene.StartAI();
            Host.Key(KeyCode.F10);
            Host.Key(KeyCode.F10);
            // Two F10 presses write two files, numbered from 00.
            Assert.Equal(new[] { "screenshot00.png", "screenshot01.png" }, Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(f => f));
        }
        finally { Environment.CurrentDirectory = cwd; }
    }
}
