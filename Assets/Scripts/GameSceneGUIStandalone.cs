/*
 * Adds a leave-game confirmation: the Back button and the Escape key only raise a flag, and while
 * it is set OnGUIDrawWindows draws a window whose Yes calls ExitGame and whose No clears the flag.
 */
using UnityEngine;

/// <summary>
/// Shared local-game screen: Back or Escape opens a confirm window before leaving the game.
/// </summary>
public abstract class GameSceneGUIStandalone : GameSceneGUI
{
    private FixedAspectRect exitButtonRect;
    private bool showEnsureExitWindow;

    private void Start()
    {
        exitButtonRect = new FixedAspectRect(borderSpace, borderSpace,
            menuButtonHeight, menuButtonHeight, maxMenuButtonHeight, TextAnchor.UpperLeft);
    }

    protected override bool OnGUIDrawWindows()
    {
        if (showEnsureExitWindow)
        {
            // Window id 0 with an empty title; EnsureExitWindow draws its contents on each GUI
            // pass.
            GUILayout.Window(0, msgWindowRect.GetScreenRect(), EnsureExitWindow, string.Empty);
        }

        // Returns true only while the exit-confirmation window is open.
        return showEnsureExitWindow;
    }

    protected override void DrawMenuLeftButtons()
    {
        if (GUI.Button(exitButtonRect.GetScreenRect(), "Back"))
        {
            showEnsureExitWindow = true;
        }
    }

    #region non-ui

    private void Update()
    {
        // Escape only opens the window; pressing it again while open keeps it open, so closing
        // needs No.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            showEnsureExitWindow = true;
        }
    }

    #endregion

    private void EnsureExitWindow(int windowID)
    {
        GUI.contentColor = gameColors.infoColor;

        DPIHandler.SpaceCorrectionForAndroid();

        GUILayout.Label("Quit game and go back to menu?");
        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Yes", windowButtonStyle))
        {
            ExitGame();
        }
        GUILayout.FlexibleSpace();

        if (GUILayout.Button("No", windowButtonStyle))
        {
            // Clearing the flag stops OnGUIDrawWindows from drawing the window on the next pass.
            showEnsureExitWindow = false;
        }
        GUILayout.EndHorizontal();
    }
}
