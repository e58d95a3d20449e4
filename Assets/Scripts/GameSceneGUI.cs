/*
 * Abstract base for the in-game immediate-mode GUI. Awake builds screen-relative rectangles for
 * the top-right buttons and for the message and help windows. Each OnGUI pass resets the skin and
 * lets the subclass draw its own windows, then shows the game-end, help or upgrade window and the
 * menu buttons. The show flags are the shared state and are resolved by priority: subclass windows
 * suppress the game-end window, and either of those clears the help and buy flags. Subclasses
 * supply the result title, their windows, the left buttons and the Yes action.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class GameSceneGUI : Photon.PunBehaviour
{
    protected const string contentPlayAgain = "Do you want to play again?";

    /// <summary>
    /// Window sizes are fractions passed to FixedAspectRect together with the matching max
    /// constant; the L and P help constants feed the first and second rectangle of helpWindowRect.
    /// </summary>
    private const float msgWindowWidth = 1f/3;
    private const int maxMsgWindowWidth = 240;
    // Height should be adjusted together with font size.
    private const float msgWindowHeight = 1f/8;
    private const float bigMsgWindowWidth = 5f/9f;
    private const int maxBigMsgWindowWidth = 400;
    private const float bigMsgWindowHeight = 5f/24;
    private const float helpWindowWidthL = 29f/39;
    private const int maxHelpWindowWidthL = 580;
    private const float helpWindowHeightL = 11.5f/39;
    private const float helpWindowWidthP = 50f/97.5f;
    private const int maxHelpWindowWidthP = 400;
    private const float helpWindowHeightP = 45f/130;
    protected const float borderSpace = 1.25f/97.5f;
    protected const float menuButtonHeight = 10f/130;
    protected const float upgradeButtonWidth = 15f/130;
    protected const int maxMenuButtonHeight = 60;
    protected const int maxUpgradeButtonWidth = 90;
    protected const int defaultFontSize = 18;
    private const int helpButtonDefaultFontSize = 21;

    // Inner event/help window specific variables
    private bool showHelpWindow = false;
    private bool showGameEndWindow = false;
    private bool showBuyWindow = false;
    private string gameEndContent;
    /// <summary>
    /// Being static, one value is shared by every instance and is kept when StartGame reloads the
    /// scene; GameEndWindow disables its Yes and No buttons while it is false.
    /// </summary>
    protected static bool enableYesNoButtons = true;

    // Geometry
    private DynamicLength winButtonWidth;
    private DynamicLength winButtonHeight;
    private FixedAspectRect rightButton1Rect;
    private DualOrientationRect rightButton2Rect;
    protected FixedAspectRect msgWindowRect;
    protected FixedAspectRect bigMsgWindowRect;
    protected FixedAspectRect currentMsgWindowRect;
    private DualOrientationRect helpWindowRect;

    private GameObject cameraSystem;
    protected GameColors gameColors;

    protected GUIStyle windowButtonStyle;
    private GUIStyle helpWinStyle;

    protected abstract string ToMessage(GameResult gameResult);
    protected abstract bool OnGUIDrawWindows();
    protected abstract void DrawMenuLeftButtons();
    protected abstract void OnPlayAgainYes();

    // Player help messages
    private const string help1 =
            "1. Change viewing perspective by rotating the board vertically and horizontally.\n" +
            "Double click the screen to reset to initial viewing perspective.";
    private const string help2 = "2. Pick up a game piece by clicking on it, or cancel by clicking outside the board.";
    private const string help3 = "3. Move the game piece by clicking on one of the highlighted markers.";
    private string gameEndMessage = string.Empty;

    /// <summary>
    /// Relative y of the second top-right button, one border below the first, computed once in
    /// Awake from the screen size at that moment; L divides by the shorter screen side and P by the
    /// longer.
    /// </summary>
    protected float relY2L;
    protected float relY2P;

    private void Awake() {
        cameraSystem = GameObject.Find("Camera System");
        gameColors = GameObject.Find("Game Info").GetComponent<GameColors>();

        // Geometry
        rightButton1Rect = GameInfo.IsFreeVersion ? new FixedAspectRect(
                1f - borderSpace, borderSpace, upgradeButtonWidth, menuButtonHeight, maxUpgradeButtonWidth, TextAnchor.UpperRight)
                : new FixedAspectRect(
                1f - borderSpace, borderSpace, menuButtonHeight, menuButtonHeight, maxMenuButtonHeight, TextAnchor.UpperRight);
        // The first button is upgradeButtonWidth wide in the free version and square otherwise.
        // For a first button 60 px tall on a 1280x720 screen, relY2L = 2 x 0.0128 + 60/720 ≈ 0.109
        // and relY2P ≈ 0.0256 + 60/1280 ≈ 0.073.
        relY2L = 2 * borderSpace + rightButton1Rect.GetScreenRect().height / Mathf.Min(Screen.width, Screen.height);
        relY2P = 2 * borderSpace + rightButton1Rect.GetScreenRect().height / Mathf.Max(Screen.width, Screen.height);
        if ( GameInfo.IsFreeVersion ) {
            // rightButton2Rect is built only in the free version, so DrawMenuRightButtons checks
            // IsFreeVersion before using it.
            rightButton2Rect = new DualOrientationRect(new FixedAspectRect(
                1f - borderSpace, relY2L, upgradeButtonWidth, menuButtonHeight, maxUpgradeButtonWidth, TextAnchor.UpperRight),
                  new FixedAspectRect(
                1f - borderSpace, relY2P, upgradeButtonWidth, menuButtonHeight, maxUpgradeButtonWidth, TextAnchor.UpperRight));
            // Lowers the portrait y offset of the Messages object by the upgrade button's pixel
            // height through LayoutSettings.AdjustPortraitYOffset; the call throws if
            // GameObject.Find finds no such object.
            GameObject.Find("Messages").SendMessage("AdjustPortraitYOffset", -(int)rightButton2Rect.GetScreenRect().height);
        }

        msgWindowRect = new FixedAspectRect(
                0.5f, 0.5f, msgWindowWidth, msgWindowHeight, maxMsgWindowWidth, TextAnchor.MiddleCenter);
        bigMsgWindowRect = new FixedAspectRect(
                0.5f, 0.5f, bigMsgWindowWidth, bigMsgWindowHeight, maxBigMsgWindowWidth, TextAnchor.MiddleCenter);
        // Starts on the small window; GameSceneGUIAI switches to bigMsgWindowRect for wins.
        currentMsgWindowRect = msgWindowRect;

        helpWindowRect = new DualOrientationRect(new FixedAspectRect(
                0.5f, 0.5f, helpWindowWidthL, helpWindowHeightL, maxHelpWindowWidthL, TextAnchor.MiddleCenter), 
                new FixedAspectRect(
                0.5f, 0.40f, helpWindowWidthP, helpWindowHeightP, maxHelpWindowWidthP, TextAnchor.MiddleCenter));

        // Sizes of the window buttons, reapplied to windowButtonStyle on every OnGUI pass.
        winButtonWidth = new DynamicLength(5.5f/78, 55);
        winButtonHeight = new DynamicLength(3.5f/78, 35);
    }

    /// <summary>
    /// Entry point for a finished game: ToMessage builds the title and GameEndContent the body. In
    /// GameSceneGUIAI, GameEndContent also records the score and sets the window size and phase, so
    /// it has to run before the window appears.
    /// </summary>
    public void PopUpGameEndWindow(KeyValuePair<GameResult, int> resultAndNoOfRounds) {
        GameResult result = resultAndNoOfRounds.Key;
        PopUpGameEndWindow(ToMessage(result), GameEndContent(result, resultAndNoOfRounds.Value));
    }

    protected void PopUpGameEndWindow(string message, string content = contentPlayAgain)
    {
        gameEndMessage = message;
        gameEndContent = content;
        showGameEndWindow = true;
    }

    /// <summary>
    /// Keeps the current title and replaces only the body with the given line followed by the
    /// play-again question.
    /// </summary>
    protected void PopUpSameGameEndWindowWithLine(string contentFirstLine) {
        gameEndContent = contentFirstLine + "\n" + contentPlayAgain;
        showGameEndWindow = true;
    }

    protected virtual string GameEndContent(GameResult gameResult, int noOfRounds) {
        return contentPlayAgain;
    }

    protected string GetGameEndMessage() {
        return gameEndMessage;
    }

    private void OnGUI()
    {
        SetGUIFontAndStyle();

        // True means the subclass has its own windows open; they take priority and hold back the
        // game-end window.
        bool showOtherWindows = OnGUIDrawWindows();

        if (showGameEndWindow && !showOtherWindows)
        {
            GUILayout.Window(0, currentMsgWindowRect.GetScreenRect(), GameEndWindow, gameEndMessage);
        }

        // The help and buy flags are cleared rather than just skipped, so a window hidden by a
        // higher-priority one stays closed afterwards: help that is open when the game ends is
        // false from then on.
        showHelpWindow &= !showGameEndWindow && !showOtherWindows;
        if (showHelpWindow)
        {
            GUILayout.Window(0, helpWindowRect.GetScreenRect(), HelpWindow, "Instructions", helpWinStyle);
        }

        showBuyWindow &= !showGameEndWindow && !showOtherWindows;
        if (showBuyWindow)
        {
            GUILayout.Window(0, msgWindowRect.GetScreenRect(), BuyWindow, "");
        }

        // Right buttons
        GUI.enabled = !showGameEndWindow && !showOtherWindows && !showBuyWindow;
        // Menu buttons are disabled under the game-end, subclass or buy windows but not under
        // help, so the ? toggle can still close help.
        GUI.backgroundColor = gameColors.guiButtonsColor;
        DrawMenuRightButtons();

        // Left buttons
        DrawMenuLeftButtons();

        // Camera control is switched on every pass; the help and buy windows leave it enabled.
        if ( showGameEndWindow || showOtherWindows ) {
            cameraSystem.SendMessage("DisableUserControl");
        } else {
            cameraSystem.SendMessage("EnableUserControl");
        }
    }

    private void SetGUIFontAndStyle()
    {
        GUI.contentColor = gameColors.infoColor;

        // Set font size for buttons and help window
        GUI.skin = null;
        // Setting GUI.skin to null restores the default skin, so the scaled font sizes and the
        // styles built below start from it afresh each pass.
        GUI.skin.button.fontSize = DPIHandler.ScaledFontSize(defaultFontSize);
        GUI.skin.window.fontSize = DPIHandler.ScaledFontSize(defaultFontSize);

        // Help button
        GUI.skin.label.fontSize = DPIHandler.ScaledFontSize(defaultFontSize);
        helpWinStyle = new GUIStyle(GUI.skin.window);

        // In-game event window
        GUI.backgroundColor = Color.black;
        // windowButtonStyle copies the scaled button style and takes its fixed size from the
        // DynamicLength values.
        windowButtonStyle = new GUIStyle(GUI.skin.button);
        windowButtonStyle.fixedWidth = winButtonWidth.GetSizeScreenPixels();
        windowButtonStyle.fixedHeight = winButtonHeight.GetSizeScreenPixels();
    }

    private void DrawMenuRightButtons()
    {
        GUIStyle style = new GUIStyle(GUI.skin.button);
        style.fontSize = DPIHandler.ScaledFontSize(helpButtonDefaultFontSize);
        style.fontStyle = FontStyle.Bold;
        // Giving the on states the active look makes the toggle appear pressed while help is
        // showing.
        style.onNormal = style.active;
        style.onHover = style.active;
        // GUI.Toggle returns the new state, so clicking ? opens or closes help directly.
        showHelpWindow = GUI.Toggle(rightButton1Rect.GetScreenRect(), showHelpWindow, "?", style);

        if (GameInfo.IsFreeVersion && GUI.Button(rightButton2Rect.GetScreenRect(), "Upgrade!"))
        {
            showBuyWindow = true;
        }
    }

    private void HelpWindow(int windowID)
    {
        GUI.contentColor = gameColors.infoColor;

        DPIHandler.SpaceCorrectionForAndroid();
        GUILayout.Space(DPIHandler.ScaledFontSize(9));

        GUILayout.Label(help1);
        GUILayout.Label(help2);
        GUILayout.Label(help3);

        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUIStyle widenStyle = new GUIStyle(windowButtonStyle);
        widenStyle.fixedWidth = windowButtonStyle.fixedWidth*2;
        if (GUILayout.Button("Hide", widenStyle))
        {
            showHelpWindow = false;
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }

    private void GameEndWindow(int windowID)
    {
        GUI.contentColor = gameColors.infoColor;

        DPIHandler.SpaceCorrectionForAndroid();

        GUILayout.Label(gameEndContent);
        GUILayout.FlexibleSpace();

        GUILayout.BeginHorizontal();
        // Both buttons follow enableYesNoButtons; GUI.enabled is reset afterwards so controls
        // drawn later are unaffected.
        GUI.enabled = enableYesNoButtons;
        if (GUILayout.Button("Yes", windowButtonStyle))
        {
            OnPlayAgainYes();
        }
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("No", windowButtonStyle))
        {
            OnPlayAgainNo();
        }
        GUI.enabled = true;
        GUILayout.EndHorizontal();
    }

    private void BuyWindow(int windowID)
    {
        GUI.contentColor = gameColors.infoColor;

        GUILayout.Label(GameInfo.buyFullVersionMsg);

        GUILayout.FlexibleSpace();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("OK", windowButtonStyle))
        {
            // OK opens the store page but leaves the window open; only Cancel closes it.
            GameInfo.OpenAndroidStoreURL();
        }
        GUILayout.FlexibleSpace();
        GUIStyle widenStyle = new GUIStyle(windowButtonStyle);
        // Cancel is a quarter wider: a 40 px base width gives 50 px.
        widenStyle.fixedWidth = windowButtonStyle.fixedWidth * 5/4;
        if (GUILayout.Button("Cancel", widenStyle))
        {
            showBuyWindow = false;
        }
        GUILayout.EndHorizontal();
    }

    protected virtual void OnPlayAgainNo()
    {
        ExitGame();
    }

    /// <summary>
    /// Clears the end window and loads the scene recorded in GameInfo.lastLoadedScreen;
    /// OnPlayAgainNo ends here unless overridden.
    /// </summary>
    protected virtual void ExitGame()
    {
        showGameEndWindow = false;
        Application.LoadLevel(GameInfo.lastLoadedScreen);
    }

    /// <summary>
    /// Callable as a Photon RPC and also called directly by GameSceneGUIAI.PlayAgain; it reloads
    /// the active scene by its index.
    /// </summary>
    [PunRPC]
    protected void StartGame()
    {
        // Reload the level
        Application.LoadLevel(Application.loadedLevel);
    }
}
