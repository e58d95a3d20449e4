/*
 * Drives the online lobby screen as a small state machine held in state. Public callbacks such as
 * ConnectedToServer, GameCreated or UnableToJoinGame only set state. DrawMenuGUI runs on each GUI
 * pass and draws the name field, game list and buttons, then DrawWindowIfNeeded shows the window
 * that matches state. The list and buttons are drawn only while connected or disconnected, so any
 * other state leaves just its window on screen until OK, Cancel or a callback moves state on.
 * UpdateGameList and UpdateClosedGameList turn MatchInfo arrays into the labels the list shows.
 */
using UnityEngine;
using System;

public class ConnectionScreenGUI : MenuScreenGUIBase
{
	private const float connectionMenuWidth = 0.7051282051282f;
	private const float menuHeightL = 0.320512820512821f;
	private const float menuHeightP = 0.512820512820513f;
	private const int maxMenuWidthDefaultPixels = 550;
	private const int textFieldWidth = 180;
	private const int okButtonWidth = 100;
	
	private FixedAspectBoundedRect postGameRect;
	private FixedAspectBoundedRect msgRect;
	
	
	private Vector2 scrollVector = Vector2.zero;
	private string playerName = string.Empty;
	private int skill;
	private string[] skillLevels = new string[] {"Beginner", "Intermediate", "Expert"};
	private string[] actualBoardNames;
	private string[] gameListLabels = new string[] {};
	private string[] closedGameListLabels = new string[] {};
	
	/// <summary>
	/// Index of the selected row in gameList and gameListLabels; -1 means nothing is chosen, and it
	/// is restored whenever a list is refilled.
	/// </summary>
	private int matchChosen = -1;
	
	/// <summary>
	/// Starts at its default, disconnected, until a callback reports a connection; while
	/// disconnected the list and Back show, but Join and New Game stay disabled.
	/// </summary>
	private State state;
	private string winMessage = string.Empty;
	
	private enum State
	{
		disconnected,
	    connected,
		unableToConnectToServer,
		serverFull,
		reachedUserLimitForFreeUser,
		needToFillName,
		needToChooseGame,
		joinGame,
		unableToJoinGame,
		createGame,
		creatingGame,
		unableToCreateGame,
		gameCreated,
		startingGame
	}
	
	MultiplayerServer gameServer;
	/// <summary>
	/// Open matches from the last UpdateGameList, indexed in step with gameListLabels; JoinGame
	/// receives the entry at matchChosen.
	/// </summary>
	MultiplayerServer.MatchInfo[] gameList = new MultiplayerServer.MatchInfo[] {};
	
	
	private void Start()
	{
		menuRect = new DualOrientationRect(
			new FixedAspectRect(0.5f, 0.53f + fbOffsetY - 0.4f * adOffsetL, connectionMenuWidth, menuHeightL - 0.3f * adOffsetL,
				maxMenuWidthDefaultPixels, TextAnchor.MiddleCenter), new FixedAspectBoundedRect(0.5f, 0.45f - 0.2f * adOffsetP, connectionMenuWidth, menuHeightP - 0.4f * adOffsetP,
				menuWidthBound, 1, maxMenuWidthDefaultPixels, TextAnchor.MiddleCenter));
		postGameRect = new FixedAspectBoundedRect(0.5f, 0.5f, menuHeightP, 0.1923077f, 0.96153843f, 1, 400, TextAnchor.MiddleCenter);
		msgRect = new FixedAspectBoundedRect(0.5f, 0.5f, 0.44871795f, 0.15384616f, 0.96153843f, 1, 350, TextAnchor.MiddleCenter);
		
		gameServer = gameObject.GetComponent<MultiplayerServer>();
		playerName = PlayerInfo.GetApplicationUserName(true);
		// PlayerPrefs.GetInt yields 0 when the key is missing, which selects the first skill
		// level.
		skill = PlayerPrefs.GetInt("Skill");
		boardLevel = GameDimensions.BoardLevel;
		
		GameInfo.gameMode = GameMode.network;
	}
	
	
	protected override void DrawMenuGUI()
	{
		Rect screenRect = menuRect.GetScreenRect();
		GUILayout.BeginArea(screenRect);
		int dynamicSpace = dynamicGuiSpace.GetSizeScreenPixels();
		// A name of zero or one character counts as empty: the label is tinted as a hint, and Join
		// or New Game will refuse it.
		if (playerName.Length <= 1)
			GUI.contentColor = buttonsTextColor;
		playerName = LabeledTextField("Your Name:", playerName, DPIHandler.ScaledFontSize(textFieldWidth), true);
		GUILayout.Space(dynamicSpace * 2);
		// Reset after the field so the tint does not carry over to the list heading.
		GUI.contentColor = Color.white;
		GUILayout.Label("Games Suggested by Players on Server:");
		DrawGameListGUI();
		GUILayout.Space(dynamicSpace);
		DrawMenuButtons();
		GUILayout.FlexibleSpace();
		GUILayout.EndArea();
		DrawWindowIfNeeded();
	}
	
	
	private void DrawWindowIfNeeded()
	{
		GUI.backgroundColor = buttonsBgColor;

		// Every window uses id 0, and only the one matching the current state is drawn per pass.
		// The progress states joinGame and startingGame use a plain GUI.Window with no button, so
		// they stay up until a callback changes state.
		switch (state)
		{
			case State.disconnected:
				break;
			case State.connected:
				break;
			case State.unableToConnectToServer:
				windowMessage = "Unable to connect to game server.\nCheck your internet connection.";
				GUILayout.Window(0, msgRect.GetScreenRect(), GoBackWindow, string.Empty, GUILayout.ExpandHeight(true));
				break;
			case State.serverFull:
				windowMessage = "  Sorry, server full.\n  Please try again later...";
				GUILayout.Window(0, msgRect.GetScreenRect(), GoBackWindow, string.Empty, GUILayout.ExpandHeight(true));
				break;
			case State.reachedUserLimitForFreeUser:
				windowMessage = "Server capacity limit for free users.\nUpgrade, or try again later...";
				GUILayout.Window(0, msgRect.GetScreenRect(), GoBackWindow, string.Empty, GUILayout.ExpandHeight(true));
				break;
			case State.needToFillName:
				windowMessage = "  You need to fill in your name.";
				GUILayout.Window(0, msgRect.GetScreenRect(), OkMessageWindow, string.Empty, GUILayout.ExpandHeight(true));
				break;
			case State.needToChooseGame:
				windowMessage = "  You need to choose one of the games.";
				GUILayout.Window(0, msgRect.GetScreenRect(), OkMessageWindow, string.Empty, GUILayout.ExpandHeight(true));
				break;
			case State.joinGame:
				windowMessage = "  Joinning Game...";
				GUI.Window(0, msgRect.GetScreenRect(), MessageWindow, string.Empty);
				break;
			case State.unableToJoinGame:
				windowMessage = "  Game unavailable.\n  Try to join another game.";
				GUILayout.Window(0, msgRect.GetScreenRect(), OkMessageWindow, string.Empty, GUILayout.ExpandHeight(true));
				break;
			case State.createGame:
				GUILayout.Window(0, postGameRect.GetScreenRect(), PostGameWindow, string.Empty, GUILayout.ExpandHeight(true));
				break;
			case State.creatingGame:
				GUILayout.Window(0, postGameRect.GetScreenRect(), PostGameWindow, string.Empty, GUILayout.ExpandHeight(true));
				break;
			case State.unableToCreateGame:
				windowMessage = "  Failed to create game.";
				GUILayout.Window(0, msgRect.GetScreenRect(), OkMessageWindow, string.Empty, GUILayout.ExpandHeight(true));
				break;
			case State.gameCreated:
				windowMessage =  "  Game Created Successfuly.\n  Waiting For Opponent...";
				GUILayout.Window(0, msgRect.GetScreenRect(), OkMessageWindow, string.Empty, GUILayout.ExpandHeight(true));
				break;
			case State.startingGame:
				windowMessage = "  Starting Game...";
				GUI.Window(0, msgRect.GetScreenRect(), MessageWindow, string.Empty);
				break;
			default:
				Debug.LogError("Unexpected connection state.");
				break;
		}
	}
	
	
	/// <summary>
	/// Used for connection failures: OK leaves the lobby through ExitToMainMenu instead of
	/// returning to the list.
	/// </summary>
	private void GoBackWindow(int id)
	{
		GUILayout.Label(windowMessage);
		int dynamicSpace = dynamicGuiSpace.GetSizeScreenPixels();
		GUILayout.Space(dynamicSpace);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUIStyle ok = new GUIStyle(GUI.skin.button);
		ok.fontSize = DPIHandler.ScaledFontSize(17);
		ok.fixedHeight = winButtonHeight.GetSizeScreenPixels();
		GUI.contentColor = buttonsTextColor;
		if (GUILayout.Button("OK", ok, GUILayout.MaxWidth(DPIHandler.ScaledFontSize(okButtonWidth))))
		{
			ExitToMainMenu();
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}
	
	
	private void MessageWindow(int id)
	{
		// Only the startingGame message contains "Starting", so only that message gets the button
		// text colour.
		if (windowMessage.Contains("Starting"))
			GUI.contentColor = buttonsTextColor;
		GUILayout.Label(windowMessage);
	}
	
	
	private void OkMessageWindow(int id)
	{
		GUILayout.Label(windowMessage);
		int dynamicSpace = dynamicGuiSpace.GetSizeScreenPixels();
		GUILayout.Space(dynamicSpace);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUIStyle ok = new GUIStyle(GUI.skin.button);
		ok.fontSize = DPIHandler.ScaledFontSize(17);
		ok.fixedHeight = winButtonHeight.GetSizeScreenPixels();
		GUI.contentColor = buttonsTextColor;
		if (GUILayout.Button("OK", ok, GUILayout.MaxWidth(DPIHandler.ScaledFontSize(okButtonWidth))))
		{
			// Returning to connected brings the list and buttons back, whatever notice was shown.
			state = State.connected;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}
	
	
	private void PostGameWindow(int id)
	{
		skill = MultipleChoiceTextField("Your Skill: ", skillLevels, DPIHandler.ScaledFontSize(textFieldWidth), skill);
		int dynamicSpace = dynamicGuiSpace.GetSizeScreenPixels();
		GUILayout.Space(dynamicSpace);
		// In the free version the board choice is capped at the free maximum; otherwise -1 is
		// passed as the limit.
		int maxBoardLevel = GameInfo.IsFreeVersion ? GameInfo.MaxBoardLevelEnabledInFreeVersion : -1;
		boardLevel = MultipleChoiceTextField("Board Dimensions: ", GameDimensions.boardNames,
			DPIHandler.ScaledFontSize(textFieldWidth), boardLevel, maxBoardLevel);
		GUILayout.Space(dynamicSpace);
		GUIStyle start = new GUIStyle(GUI.skin.button);
		start.fontSize = DPIHandler.ScaledFontSize(17);
		start.fixedHeight = winButtonHeight.GetSizeScreenPixels();
		// Both buttons are clickable only in createGame. After Create is clicked, state becomes
		// creatingGame, which keeps this window open with both buttons disabled until GameCreated
		// or UnableToCreateGame arrives.
		GUI.enabled = state.Equals(State.createGame);
		GUI.contentColor = buttonsTextColor;
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("Create Game!", start))
		{
			state = State.creatingGame;
			gameServer.NewGame(playerName, skill, boardLevel, null);
			// Skill and name are saved when the request is sent, so the next visit prefills them.
			PlayerPrefs.SetInt("Skill", skill);
			PlayerPrefs.SetString("Name", playerName);
			PlayerPrefs.Save();
		}
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("Cancel", start))
		{
			state = State.connected;
		}
		GUILayout.EndHorizontal();
	}
	
	
	private void DrawGameListGUI()
	{
		if (!state.Equals(State.connected) && !state.Equals(State.disconnected))
			return;
		// The shared skin is resized before BeginScrollView, so the scroll view's bars and padding
		// use DPI-scaled sizes.
		int barWidth = DPIHandler.ScaledFontSize(defaultScrollWidth);
		GUI.skin.verticalScrollbar.fixedWidth = barWidth;
		GUI.skin.verticalScrollbarThumb.fixedWidth = barWidth;
		GUI.skin.scrollView.padding.right = DPIHandler.ScaledFontSize(15);
		GUI.skin.horizontalScrollbar.fixedHeight = barWidth;
		GUI.skin.horizontalScrollbarThumb.fixedHeight = barWidth;
		GUI.skin.scrollView.padding.bottom = DPIHandler.ScaledFontSize(15);
		scrollVector = GUILayout.BeginScrollView(scrollVector);
		
		GUIStyle gameList = new GUIStyle(GUI.skin.button);
		gameList.fontSize = GUI.skin.label.fontSize;
		gameList.active.textColor = buttonsTextColor;
		gameList.onHover.textColor = buttonsTextColor;
		gameList.onNormal.textColor = buttonsTextColor;
		
		// Open games are selectable only while connected; while disconnected they are drawn greyed
		// out.
		GUI.enabled = state.Equals(State.connected);
		if (gameListLabels.Length > 0)
		{
			matchChosen = GUILayout.SelectionGrid(matchChosen, gameListLabels, 1, gameList);
		}
	 	
		// Closed games are drawn as disabled buttons below the open ones; DrawMenuButtons resets
		// GUI.enabled for each of its buttons, so this false does not reach them.
		GUI.enabled = false;
		if (closedGameListLabels.Length > 0)
		{
			DrawUnavailableGameLabels(gameList);
		}
		else if (gameListLabels.Length == 0 && closedGameListLabels.Length == 0)
		{
			GUILayout.Label("[None]");
		}
		
		GUILayout.EndScrollView();	
	}
	
	
	private void DrawUnavailableGameLabels(GUIStyle style)
	{
		foreach (string gameLabel in closedGameListLabels)
		{
			GUILayout.Label(gameLabel, style);
		}
	}
	
	
	private void DrawMenuButtons()
	{
		if (!state.Equals(State.connected) && !state.Equals(State.disconnected))
			return;
	
		GUI.contentColor = buttonsTextColor;
		GUI.backgroundColor = buttonsBgColor;
		int buttonWidth = buttonWidthParam.GetSizeScreenPixels();
		GUILayout.BeginHorizontal();
		// Join is enabled only once a game list with entries has arrived, so gameList holds the
		// match indexed below.
		GUI.enabled = state.Equals(State.connected) && (gameList.Length > 0);
		if (GUILayout.Button("Join Game", buttonStyle, GUILayout.Width(buttonWidth)))
		{
			if (playerName.Length <= 1)
			{
				state = State.needToFillName;
			}
			else if (matchChosen == -1)
			{
				state = State.needToChooseGame;
			}
			else
			{
				state = State.joinGame;
				// The joinGame window now stays up until StartingGame or UnableToJoinGame changes
				// state.
				gameServer.JoinGame(gameList[matchChosen], playerName);
				PlayerPrefs.SetString("Name", playerName);
				PlayerPrefs.Save();
			}
		}
		GUILayout.FlexibleSpace();
		// In portrait the row is split after Join, which puts New Game and Back on a second row.
		if (Screen.orientation.Equals(ScreenOrientation.Portrait))
		{
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
		}
		GUI.enabled = state.Equals(State.connected);
		if (GUILayout.Button("New Game", buttonStyle, GUILayout.Width(buttonWidth)))
		{
			if (playerName.Length <= 1)
			{
				state = State.needToFillName;
			}
			else
			{
				state = State.createGame;
			}
		}
		GUILayout.FlexibleSpace();
		// Back stays usable while disconnected, so the screen can be left before a connection
		// arrives.
		GUI.enabled = state.Equals(State.connected) || state.Equals(State.disconnected);
		if (GUILayout.Button("Back", buttonStyle, GUILayout.Width(buttonWidth)))
		{
			enableGUI = false;
			ExitToMainMenu();
		}
		GUILayout.EndHorizontal();	
	}
	
	
	/// <summary>
	/// Back and the failure windows' OK both come through here. It disconnects, keeps the chosen
	/// board size, name and skill, and marks the local user as White before the base class leaves.
	/// </summary>
	protected override void ExitToMainMenu()
	{
		gameServer.Disconnect();
		GameDimensions.Set(boardLevel);
		PlayerInfo.SetPlayerName(PlayerColor.white, playerName, true);
		PlayerInfo.SetApplicationUserColor(PlayerColor.white);
		PlayerPrefs.SetInt("Skill", skill);
		base.ExitToMainMenu();
	}
	
	
	public void ConnectedToServer()
	{
		state = State.connected;
	}
	
	public void Disconnected()
	{
		state = State.disconnected;
	}
	
	public void UnableToConnectToServer()
	{
		state = State.unableToConnectToServer;
	}
	
	public void ServerFull()
	{
		state = State.serverFull;
	}
	
	public void ReachedUserLimitForFreeUser()
	{
		state = State.reachedUserLimitForFreeUser;
	}
	
	
	public void UpdateGameList(MultiplayerServer.MatchInfo[] gameList)
	{
		// The array is kept as given, so matchChosen indexes it directly; the labels are rebuilt
		// at the same length.
		this.gameList = gameList;
		gameListLabels = new string[gameList.Length];
		FillGameListLabels(ref gameList, ref gameListLabels);
	}
	
	public void UpdateClosedGameList(MultiplayerServer.MatchInfo[] gameList)
	{
		closedGameListLabels = new string[gameList.Length];
		FillGameListLabels(ref gameList, ref closedGameListLabels);
	}
	
	private void FillGameListLabels(ref MultiplayerServer.MatchInfo[] gameList, ref string[] labels)
	{
		for(int i = 0; i < gameList.Length; i++)
		{
			MultiplayerServer.MatchInfo m = gameList[i];
			// Label example: skill 0 gives "(Beginner)" and a board name "A (B)" becomes "A  B,".
			// In the status text, underscores become spaces, '0' becomes an apostrophe and '1' an
			// exclamation mark.
			labels[i] = m.playerName + "  (" + skillLevels[m.skill] + "),   "
			+ GameDimensions.boardNames[m.boardLevel].Replace('(', ' ').Replace(')', ',') + "  Status: "
			+ m.status.ToString().Replace('_', ' ').Replace('0', '\'').Replace('1', '!');
		}
		// Reset because the rows may have changed, and an old index could then point at a
		// different match.
		matchChosen = -1;
	}
	
	public void UnableToCreateGame()
	{
		state = State.unableToCreateGame;
	}

	public void GameCreated()
	{
		state = State.gameCreated;
	}
	
	public void UnableToJoinGame()
	{
		state = State.unableToJoinGame;
	}
	
	public void StartingGame()
	{
		state = State.startingGame;
	}
}
