/*
 * Base for menu screens: each frame it draws either a subclass's menu with the instructions and
 * full-version buttons, or one of two modal windows instead. Subclasses build rows with
 * LabeledTextField and MultipleChoiceTextField and end with YesNoButtons, whose result they pass
 * to StartGameOrBack. Pressing Start saves the first player's name and disables the GUI. It then
 * opens the loading window, which loads the game scene, or, in the free version when a setting is
 * locked, the download window, which offers the store or a fallback. OnAwake records this scene in
 * GameInfo.lastLoadedScreen and copies the board level into the static boardLevel.
 */
using UnityEngine;

public abstract class MenuScreenGUIBase : ScreenGUIBase
{
	/// <summary>
	/// Passed by subclasses as a width bound to FixedAspectBoundedRect.
	/// </summary>
	protected const float menuWidthBound = 0.88461536f;
	
	const float instButtonWidth = 0.28f;
	const int instButtonMaxWidthDefaultPixels = 180;
	
	const float smallButtonWidth = 0.05f;
	const int smallButtonMaxWidthDefaultPixels = 25;
	 
	const float smallButtonHeight = 0.04f;
	const int smallButtonMaxHeightDefaultPixels = 25;

	const float buttonWidth = 0.19f;
	const int buttonMaxWidthDefaultPixels = 140;
	
	protected const int spaceFactorBeforeMenuButtons = 2;
	
	/// <summary>
	/// Assigned by the subclass in its Start; DrawGUI calls IsBelowDefaultWidth on it every frame,
	/// so it must be set before the first draw.
	/// </summary>
	protected DynamicRect menuRect;
	
	// offsets.
	protected float adOffsetL, adOffsetP, fbOffsetY;

	// rects.
	DualOrientationRect instButtonAdjuster;
	/// <summary>
	/// Shown only in the free version, by DrawAppStoreLinksButtons.
	/// </summary>
	DualOrientationRect appStoreButtonAdjuster;

	// dynamic buttons.
	DynamicLength smallButtonWidthParam;
	DynamicLength smallButtonHeightParam;
	/// <summary>
	/// Rebuilt at the top of each DrawGUI, before DrawMenuGUI runs, because MultipleChoiceTextField
	/// draws its - and + buttons with it.
	/// </summary>
	GUIStyle smallButtonStyle;

	// -/+ arrows widget
	protected DynamicLength buttonWidthParam;

	// windows
	protected FixedAspectRect msgWindowRect;

	// default windows rect size.
	FixedAspectRect defaultWindowRect;
	
	/// <summary>
	/// Sets the fixed height of the two buttons in the download window.
	/// </summary>
	protected DynamicLength winButtonHeight;

	// app store urls
	Color appStoreLinkColor;
	
	// layout for portrait mode
	bool portraitLayout;
	
	// default board level
	protected static int boardLevel;
	
	// for settings gui.
	protected abstract void DrawMenuGUI();

	/// <summary>
	/// At most one window is drawn per frame; the download window is checked first, and while
	/// either is shown the menu and side buttons are not drawn.
	/// </summary>
	bool displayDownloadWindow;
	bool displayLoadingGameWindow;
	protected string windowMessage, windowNoOption;
	
	// reused scenes
	protected string gameLevelName = "Game Scene", welcomeLevelName = "Welcome Screen";

	protected override void OnAwake()
	{
		EnableAdsIfNeeded();

		appStoreLinkColor = GameObject.Find("Header").GetComponent<GUIText>().color;
		
		// The ad height becomes a fraction of the screen: adOffsetL divides it by the shorter side
		// and adOffsetP by the longer. For a 50 px ad on 1280×720 that is 50/720 ≈ 0.069 and
		// 50/1280 ≈ 0.039. Both are 0 when menu ads are off.
		adOffsetL = GameInfo.EnableAdsInMenuScreens ? (float)AdsLoader.AdHeight / Mathf.Min(Screen.width, Screen.height) : 0f;
		adOffsetP = GameInfo.EnableAdsInMenuScreens ? (float)AdsLoader.AdHeight / Mathf.Max(Screen.width, Screen.height) : 0f;

		// The ad offsets are subtracted from the vertical anchor of each button, for example
		// 0.9615 − 0.069 ≈ 0.892, so the buttons move by the ad's height.
		appStoreButtonAdjuster = new DualOrientationRect(new FixedAspectRect(0.5f, 0.96153843f - adOffsetL, instButtonWidth, buttonHeight, instButtonMaxWidthDefaultPixels, TextAnchor.LowerCenter),
		                                                 new FixedAspectRect(0.96153843f, 0.89743584f - adOffsetP, instButtonWidth, buttonHeight, instButtonMaxWidthDefaultPixels, TextAnchor.LowerRight));
		
		instButtonAdjuster = new DualOrientationRect(new FixedAspectRect(0.96153843f, 0.96153843f - adOffsetL, instButtonWidth, buttonHeight, instButtonMaxWidthDefaultPixels, TextAnchor.LowerRight),
		                                             new FixedAspectRect(0.96153843f, 0.96153843f - adOffsetP, instButtonWidth, buttonHeight, instButtonMaxWidthDefaultPixels, TextAnchor.LowerRight));
		
		smallButtonWidthParam = new DynamicLength(smallButtonWidth, smallButtonMaxWidthDefaultPixels);
		
		smallButtonHeightParam = new DynamicLength(smallButtonHeight, smallButtonMaxHeightDefaultPixels);

		buttonWidthParam = new DynamicLength(buttonWidth, buttonMaxWidthDefaultPixels);

		defaultWindowRect = new FixedAspectBoundedRect(0.5f, 0.5f, 0.5641026f, 0.20512821f, 0.96153843f, 1f, 440, TextAnchor.MiddleCenter);
		
		winButtonHeight = new DynamicLength (0.044871796f, 35);
		
		// player init
		PlayerInfo.Initialize();
		
		// The instructions screen returns to this scene through this value.
		GameInfo.lastLoadedScreen = Application.loadedLevel;
		
		// init default board level
		boardLevel = GameDimensions.BoardLevel;
	}
	
	protected override void DrawGUI()
	{
		// basic tasks.
		smallButtonStyle = new GUIStyle(GUI.skin.button);
		// Built from the label size, which AdjustFontsSize in the base class has already
		// DPI-scaled this frame, so the - and + signs stay a little larger than the label text.
		smallButtonStyle.fontSize = GUI.skin.label.fontSize + 3;
		smallButtonStyle.fontStyle = FontStyle.Bold;
				
		// determine layout
		portraitLayout = menuRect.IsBelowDefaultWidth();
		
		// windows fallback.
		if (displayDownloadWindow)
		{
			// prepare window backdrop
			GUI.backgroundColor = ScreenGUIBase.buttonsBgColor;
			// StartGameOrBack has cleared enableGUI and the base OnGUI copied it into GUI.enabled,
			// so it is turned back on here so the window can be drawn enabled.
			GUI.enabled = true;
			
			GUI.Window(0, msgWindowRect.GetScreenRect(), DownloadWindow, string.Empty);
					
			// try to paint dot on top of the window
			GUI.enabled = false;
		}
		else if (displayLoadingGameWindow)
		{
			// prepare window backdrop
			GUI.backgroundColor = ScreenGUIBase.buttonsBgColor;
			GUI.enabled = true;
			
			GUI.Window(0, defaultWindowRect.GetScreenRect(), LoadingGameWindow, string.Empty);
									
			// try to paint dot on top of the window
			GUI.enabled = false;

			// Called on every frame that this window is up, until the game scene replaces this
			// one.
			Application.LoadLevel(gameLevelName);
		}
		else
		{
			DrawMenuGUI();
			DrawInstructionsButton();
			DrawAppStoreLinksButtons();
		}
	}
	
	protected override void OnEscape()
	{
		ExitToMainMenu();
	}
	
	// Layout: TextArea[text-20][Space][20-small_buttons] |space| row |space
	protected string LabeledTextField(string label, string text, int textFieldWidthDefaultPixels, bool attach = false)
	{
		// for multi line output
		if (portraitLayout)
		{
			// In portrait layout the row is wrapped in a vertical group so that it can be split
			// over two lines.
			GUILayout.BeginVertical();
		}
		
		GUILayout.BeginHorizontal();
		GUILayout.Label(label);
		
		// move text to next line.
		if (portraitLayout && !attach)
		{
			// Ends the label row and starts a new one, pushed right by FlexibleSpace, so the field
			// sits below its label; with attach the field stays beside the label.
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
		}
		
		// add the text field
		text = GUILayout.TextField(text, PlayerInfo.MaxNameLength, GUILayout.Width(textFieldWidthDefaultPixels));
		
		// finish layout
		
		// buttons removed, this code is for layout consistency purposes yet.
		int smallButtonWidthPixels = smallButtonWidthParam.GetSizeScreenPixels();
		
		if (attach)
		{
			GUILayout.FlexibleSpace();
		}
		else
		{
			// Reserves the width of the two small buttons drawn by MultipleChoiceTextField so that
			// fields in both kinds of row line up; with 25 px buttons this is (25 + 4) × 2 = 58
			// px.
			GUILayout.Space((smallButtonWidthPixels + 4) * 2); // 2 buttons + border of 2.
		}

		GUILayout.EndHorizontal();
		
		if (portraitLayout)
		{
			GUILayout.EndVertical();
		}
		
		// return the text we altered.
		return text;
	}
	
	// Layout: TextArea[text-20][Space][20-small_buttons] |space| row |space
	protected int MultipleChoiceTextField(string text, string[] choices, int textFieldWidthDefaultPixels, int current, int max = -1)
	{
		// for multi line output
		if (portraitLayout)
		{
			GUILayout.BeginVertical();
		}
		
		GUILayout.BeginHorizontal();
		GUILayout.Label(text);
		
		// move text to next line.
		if (portraitLayout)
		{
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
		}
		
		// add the text field.
		GUILayout.Label(choices[current], GUI.skin.textField, GUILayout.Width(textFieldWidthDefaultPixels));
		
		// finish layout, add small buttons.
		int smallButtonWidthPixels = smallButtonWidthParam.GetSizeScreenPixels();
		int smallButtonHeightPixels = smallButtonHeightParam.GetSizeScreenPixels();
		
		// -1 means no limit other than the last index. With 4 choices, maxValue is 3, so + does
		// nothing when current is 3, and - does nothing when current is 0. current must already
		// lie inside choices, because choices[current] is read before any check.
		int maxValue = max == -1 ? choices.Length - 1 : max;
		
		if (GUILayout.Button("-", smallButtonStyle, GUILayout.Width(smallButtonWidthPixels), GUILayout.Height(smallButtonHeightPixels)) && current > 0)
		{
			current--;
		}
		
		if (GUILayout.Button("+", smallButtonStyle, GUILayout.Width(smallButtonWidthPixels), GUILayout.Height(smallButtonHeightPixels)) && current < maxValue)
		{
			current++;
		}
		GUILayout.EndHorizontal();
		
		if (portraitLayout)
		{
			GUILayout.EndVertical();
		}
		
		// return the index we altered.
		return current;
	}
	
	// if buttonIndex == 0 for Yes button.
	// if buttonIndex == 1 for No button.
	protected int YesNoButtons(bool enableYesButton, int menuWidth, string yesButtonText = "Start Game!", string noButtonText = "Back")
	{
		GUI.contentColor = ScreenGUIBase.buttonsTextColor;
		GUI.backgroundColor = ScreenGUIBase.buttonsBgColor;
		
		GUILayout.BeginHorizontal();
		
		int spaceLength = dynamicGuiSpace.GetSizeScreenPixels();
		GUILayout.Space(spaceLength);

		// Stays -1 on frames when neither button was clicked, which StartGameOrBack ignores.
		int buttonIndex = -1;

		GUI.enabled = enableYesButton && enableGUI;
		int buttonWidth = buttonWidthParam.GetSizeScreenPixels();

		if (GUILayout.Button(yesButtonText, ScreenGUIBase.buttonStyle, GUILayout.Width(buttonWidth)))
		{
			buttonIndex = 0;
		}
		
		// leave space in the middle
		GUI.enabled = true;
		// Fills the rest of the width so the second button ends one gap from the right edge. For a
		// 380 px menu with 100 px buttons and 10 px gaps this is 380 − 2 × 110 = 160, giving 10 +
		// 100 + 160 + 100 = 370 px.
		GUILayout.Space(menuWidth - 2 * (buttonWidth + spaceLength));

		if (GUILayout.Button(noButtonText, ScreenGUIBase.buttonStyle, GUILayout.Width(buttonWidth)))
		{
			buttonIndex = 1;
		}
		
		GUILayout.EndHorizontal();

		return buttonIndex;
	}
	
	// Show download / buy settings, or load game level.
	protected void StartGameOrBack(int buttonIndex)
	{
		// Runs every frame; any index other than 0 or 1 changes nothing.
		if (buttonIndex == 0)
		{		
			// Disables the menu controls so Start cannot be pressed again while a window is up.
			enableGUI = false;

			// save player 1 (host) name in preferences.
			PlayerPrefs.SetString("Name", PlayerInfo.GetPlayerName(PlayerColor.white));
			PlayerPrefs.Save();
			
			if (GameSettingsEnabled())
			{
				displayLoadingGameWindow = true;
			}
			else
			{
				displayDownloadWindow = true;
			}
		}
		else if (buttonIndex == 1)
		{
			ExitToMainMenu();
		}
	}
	
	protected virtual void ExitToMainMenu()
	{
		// restore player name by username.
		PlayerPrefs.SetString("Name", PlayerInfo.GetApplicationUserName(false));
		PlayerPrefs.Save();
		
		Application.LoadLevel(welcomeLevelName);
	}
	
	bool GameSettingsEnabled()
	{
		// Only the free version checks settings.
		if (GameInfo.IsFreeVersion == false)
		{
			// settings in craetion, etc...
			return true;
		}
		
		bool settingsEnabled = BoardSizeEnabled();
		// & does not short-circuit, so AdditionalSettingsEnabled runs even when the board size
		// check has already failed.
		settingsEnabled &= AdditionalSettingsEnabled();
		
		return settingsEnabled;
	}
	
	bool BoardSizeEnabled()
	{
		// board size - not availible.
		if (boardLevel <= GameInfo.MaxBoardLevelEnabledInFreeVersion)
		{
			return true;
		}
		
		// size is not enabled in free version.
		msgWindowRect = defaultWindowRect;
		// Shows the first word of the board's name. For example, boardLevel 3 with a free maximum
		// of 2 reports board 3 and then lowers the board to level 2, so the fallback button starts
		// a game on that board.
		windowMessage = "\"" + GameDimensions.boardNames[boardLevel].Split(' ')[0] + "\" board size is available in full version only.";
		windowNoOption = "Skip, I'll use a smaller board...";
		
		// update to largest enabled size.
		boardLevel = GameInfo.MaxBoardLevelEnabledInFreeVersion;
		// Applies the lower level to the game dimensions as well as to the static field, so both
		// agree.
		GameDimensions.Set(boardLevel);
		
		return false;
	}
	
	protected virtual bool AdditionalSettingsEnabled()
	{
		// additional settings.
		return true;
	}
	
	void LoadingGameWindow(int id)
	{
		// Called at the start of both window functions, before their labels.
		DPIHandler.SpaceCorrectionForAndroid();

		GUI.contentColor = ScreenGUIBase.buttonsTextColor;

		// change size of skin.
		GUIStyle myStyle = new GUIStyle(GUI.skin.label);
		myStyle.fontSize = GUI.skin.label.fontSize + 2;
		
		GUILayout.Label("   Loading Game...", myStyle);
	}
	
	void DownloadWindow(int id)
	{
		GUILayout.Label(windowMessage);
		
		DPIHandler.SpaceCorrectionForAndroid();

		GUILayout.Label(GameInfo.buyFullVersionMsg);

		GUILayout.FlexibleSpace();
		
		GUILayout.BeginHorizontal();
		
		GUI.contentColor = ScreenGUIBase.buttonsTextColor;
		
		// change size of skin.
		GUIStyle myStyle = new GUIStyle(GUI.skin.button);
		myStyle.fontSize = DPIHandler.ScaledFontSize(17);
		myStyle.fixedHeight = winButtonHeight.GetSizeScreenPixels();
		
		// Hides the window and opens the store, then re-enables the menu so this screen stays
		// usable.
		if (GUILayout.Button("OK, Get Full Version", myStyle))
		{
			displayDownloadWindow = false;
			
			GameInfo.OpenAndroidStoreURL();
			enableGUI = true; // safe in case Android does not redirect.
		}
		
		GUILayout.FlexibleSpace();
		
		GUI.contentColor = ScreenGUIBase.buttonsTextColor;
		if (GUILayout.Button(windowNoOption, myStyle))
		{
			displayDownloadWindow = false;
						
			displayLoadingGameWindow = true; // game will load after next OnGUI pass.
		}
		
		GUILayout.EndHorizontal();
	}
	
	void DrawInstructionsButton()
	{
		// Follows enableGUI, so the button is disabled after Start is pressed.
		GUI.enabled = enableGUI;
		
		GUI.contentColor = ScreenGUIBase.buttonsTextColor;
		GUI.backgroundColor = ScreenGUIBase.buttonsBgColor;
		if (GUI.Button(instButtonAdjuster.GetScreenRect(), "Game Instructions", ScreenGUIBase.buttonStyle))
		{
			Application.LoadLevel("Instructions Screen");
		}
	}

	void DrawAppStoreLinksButtons()
	{
		// Only the free version shows this button.
		if (GameInfo.IsFreeVersion == false)
		{
			return;
		}
		
		GUI.enabled = enableGUI;
		
		// draw ap store links
		GUI.contentColor = appStoreLinkColor;
		GUI.backgroundColor = ScreenGUIBase.buttonsBgColor;

		if (GUI.Button(appStoreButtonAdjuster.GetScreenRect(), "Get Full Version", ScreenGUIBase.buttonStyle))
		{
			GameInfo.OpenAndroidStoreURL();
		}
	}

	void EnableAdsIfNeeded()
	{
		// When no object is tagged "Ad", nothing is changed.
		GameObject ad = GameObject.FindGameObjectWithTag("Ad");
		
		if (ad != null)
		{
			ad.SetActive(GameInfo.EnableCurrentAdInMenu);
		}
	}
}
