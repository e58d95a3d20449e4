using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Drives the example's scenes as a player would, through the engine stand-in's host side.</summary>
public static class Play
{
    public static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "checkers3d-tests-" + Environment.ProcessId + ".txt");

    static Play()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", PrefsFile);
        Scenes.Register();
    }

    public static void Start(int scene = 0, int seed = 1)
    {
        Host.QuitRequested = false;
        Host.Errors.Clear();
        Host.Seed(seed);
        Host.SetScreen(800, 480, 160, ScreenOrientation.Landscape);
        Host.LoadScene(scene);
        Host.Frame();
    }

    public static void Press(string text, int occurrence = 1)
    {
        Assert.Equal("pressed", Host.Press(text, occurrence));
        Host.Frame();
    }

    public static void Type(string label, string text) { Assert.True(Host.Type(label, text)); }

    public static string Screen
    {
        get
        {
            return string.Join("\n", Host.GuiLines.Concat(Host.FindAll<GUIText>().Select(t => t.gameObject.name + ": " + t.text)));
        }
    }

    public static string Text(string objectPath) { return GameObject.Find(objectPath).GetComponent<GUIText>().text; }
}
