using UnityEngine;

public class TwoPlayerSetupScreenGUI : MenuScreenGUIBase
{
	const float menuHeightL = 9.0f / 39; // measured for 640
	const float menuHeightP = 15.0f / 39; // measured for 640
	const float twoPlayerMenuWidth = 0.525641f;

	const int maxMenuWidthDefaultPixels = 380;
	const int textFieldWidth = 180; // width of text fields in GUI. 
	
	// adjustable gui.
	static string player1Name, player2Name;
		
	void Start ()
	{
		// setup rect.
		menuRect = new DualOrientationRect(new FixedAspectRect(0.5f, 0.5f + fbOffsetY - 0.2f * adOffsetL, twoPlayerMenuWidth, menuHeightL, maxMenuWidthDefaultPixels, TextAnchor.MiddleCenter),
		                                   new FixedAspectBoundedRect(0.5f, 0.45f, twoPlayerMenuWidth, menuHeightP, menuWidthBound, 1.0f, maxMenuWidthDefaultPixels, TextAnchor.MiddleCenter));
		
		// combine the defaults with the users game mode decision.
		GameInfo.gameMode = GameMode.twoPlayers;
		
		// get playername as set from last time.
		player1Name = PlayerInfo.GetPlayerName(PlayerColor.white); // (for white stone)

		// init textual field only once.
		if (player2Name == null)
		{
			// player 2 (for black stone).
			player2Name = PlayerInfo.GetPlayerName(PlayerColor.black); 
		}
	}
	
	// invoked once per frame.
	protected override void DrawMenuGUI()
	{
		Rect screenRect = menuRect.GetScreenRect();
		GUILayout.BeginArea(screenRect);

			player1Name = LabeledTextField("Player 1 Name:", player1Name, DPIHandler.ScaledFontSize(textFieldWidth));
			// Written back on every pass so the stored names always match the fields.
			PlayerInfo.SetPlayerName(PlayerColor.white, player1Name, true);
			int spaceLength = dynamicGuiSpace.GetSizeScreenPixels();
			GUILayout.Space(spaceLength);

			player2Name = LabeledTextField("Player 2 Name:", player2Name, DPIHandler.ScaledFontSize(textFieldWidth));
			PlayerInfo.SetPlayerName(PlayerColor.black, player2Name, true);
			GUILayout.Space(spaceLength);
		
			boardLevel = MultipleChoiceTextField("Board Dimentions:", GameDimensions.boardNames, DPIHandler.ScaledFontSize(textFieldWidth), boardLevel);
			// Applied on every pass, so the game scene reads the level shown here, including after
			// BoardSizeEnabled clamps it.
			GameDimensions.Set(boardLevel);
			GUILayout.Space(spaceLength * spaceFactorBeforeMenuButtons);
		
			// Yes is always allowed here; the size check happens after it is pressed.
			StartGameOrBack(YesNoButtons(true, (int) screenRect.width));
		GUILayout.EndArea();
	}
}
