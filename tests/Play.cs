/*
 * Gives the tests one way to drive scenes as a player would. Play's static constructor points
 * UNITY_PLAYERPREFS at a per-process file and registers the scenes. Start resets the shared Host
 * state, then loads scene 0 and, if asked, a second scene. Press and Type assert that the Host
 * accepted the input, and Screen collects what is on screen. GameScene builds on Play: it sets the
 * AI level or board size before starting a scene, then reaches MainControl's private game so
 * Positions can rewrite the pieces.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Drives the example's scenes as a player would, through the engine stand-in's host side.</summary>
public static class Play
{
    /// <summary>
    /// The process id in the name keeps test processes that run at the same time from sharing one
    /// prefs file.
    /// </summary>
    public static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "checkers3d-tests-" + Environment.ProcessId + ".txt");

    static Play()
    {
        // The variable is set before Scenes.Register, so it is in place before any scene is
        // registered or loaded through Play.
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", PrefsFile);
        Scenes.Register();
    }

    public static void Start(int scene = 0, int seed = 1)
    {
        // Host is static and shared by every test, so the quit flag and errors left by an earlier
        // test are cleared here.
        Host.QuitRequested = false;
        Host.Errors.Clear();
        Host.Seed(seed);
        Host.SetScreen(800, 480, 160, ScreenOrientation.Landscape);
        // Scene 0 is always loaded and run for one frame first. A call with scene 0 stops here,
        // and any other scene is entered after it.
        Host.LoadScene(0);
        Host.Frame();
        if (scene == 0) return;
        Host.LoadScene(scene);
        Host.Frame();
    }

    public static void Press(string text, int occurrence = 1)
    {
        // Anything other than "pressed" fails the test. The extra frame lets the press take effect
        // before the next step.
        Assert.Equal("pressed", Host.Press(text, occurrence));
        Host.Frame();
    }

    public static void Type(string label, string text) { Assert.True(Host.Type(label, text)); }

    public static string Screen
    {
        get
        {
            // Immediate-mode GUI lines come first, then one "name: text" line for each GUIText,
            // all joined by newlines.
            return string.Join("\n", Host.GuiLines.Concat(Host.FindAll<GUIText>().Select(t => t.gameObject.name + ": " + t.text)));
        }
    }

    public static string Text(string objectPath) { return GameObject.Find(objectPath).GetComponent<GUIText>().text; }
}

/// <summary>The Game Scene's own objects, for the game tests.</summary>
public static class GameScene
{
    public static void StartAI(int aiLevel = 0, int boardLevel = 0, int seed = 1)
    {
        // The AI level and board size are set before scene 1 starts, so the game is built with
        // them.
        GameInfo.AILevel = aiLevel;
        GameDimensions.Set(boardLevel);
        Play.Start(1, seed);
        Play.Press("Start Game!");
        // Play.Press already ran one frame, and this second one lets the scene switch finish
        // before the scene name is checked.
        Host.Frame();
        Xunit.Assert.Equal("Game Scene", Host.LoadedSceneName);
    }

    public static void StartTwoPlayers(string white, string black, int seed)
    {
        GameDimensions.Set(0);
        Play.Start(3, seed);
        Play.Type("Player 1 Name:", white);
        Play.Type("Player 2 Name:", black);
        Play.Press("Start Game!");
        Host.Frame();
    }

    public static GameObject Board { get { return GameObject.Find("Board"); } }

    public static GameLogic3D Logic
    {
        get
        {
            // Reads MainControl's private instance field "game" by reflection, so renaming that
            // field breaks every test that uses Logic.
            return (GameLogic3D)typeof(MainControl).GetField("game", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(Board.GetComponent<MainControl>());
        }
    }

    /// <summary>Sets the pieces and starts the turn of the side to move.</summary>
    public static void SetUp(PlayerColor toMove, params string[] pieces)
    {
        Positions.SetUp(Logic, toMove, pieces);
        // Once the pieces are rewritten, NextTurn makes the board start the turn for the new
        // position, and the frame lets it run.
        Board.SendMessage("NextTurn");
        Host.Frame();
    }

    public static void Click(string kind, int m, int n, int h)
    {
        GameObject target = BoardView.Find(kind, m, n, h);
        // A missing object fails here with a clear assertion instead of inside ClickOn.
        Xunit.Assert.NotNull(target);
        Host.ClickOn(target);
        Host.Frame();
    }

    public static string Pieces { get { return string.Join(", ", BoardView.List("Piece")); } }
    public static string Markers { get { return string.Join(", ", BoardView.List("Marker")); } }
}
