/*
 * Lays out and runs the setup menu for a game against the computer. Start fixes the layout
 * rectangles, sets the game mode to AI and loads White's name. DrawMenuGUI then redraws on every
 * GUI pass and writes each edit (name, AI level, board size) straight back into PlayerInfo,
 * GameInfo and GameDimensions. AdditionalSettingsEnabled checks the choices for the base class: a
 * level above the free limit is pulled back and a notice window is prepared.
 */
using UnityEngine;

public class AISetupScreenGUI : MenuScreenGUIBase
{
	private const float aiMenuWidth = 0.6282051f;
	private const float menuHeightL = 0.282051282051282f;
	private const float menuHeightP = 0.43589744f;
	private const int maxMenuWidthDefaultPixels = 490;
	private const int textFieldWidth = 230;
	
	private FixedAspectRect aiWindowRect;
	private static string playerName;
	
	private void Start()
	{
		menuRect = new DualOrientationRect(
			new FixedAspectRect(0.5f, 0.52f + fbOffsetY - 0.2f * adOffsetL, aiMenuWidth, menuHeightL,
				maxMenuWidthDefaultPixels, TextAnchor.MiddleCenter),
			new FixedAspectBoundedRect(0.5f, 0.45f, aiMenuWidth, menuHeightP, menuWidthBound, 1, maxMenuWidthDefaultPixels, TextAnchor.MiddleCenter));
		aiWindowRect = new FixedAspectBoundedRect(0.5f, 0.5f, 0.5769231f, 0.23076923f, 0.96153843f, 1.0f,
			450, TextAnchor.MiddleCenter);
		
		GameInfo.gameMode = GameMode.AI;
		playerName = PlayerInfo.GetPlayerName(PlayerColor.white);

	}
	
	protected override void DrawMenuGUI()
	{
		Rect screenRect = menuRect.GetScreenRect();
		GUILayout.BeginArea(screenRect);
		playerName = LabeledTextField("Your Name:", playerName, DPIHandler.ScaledFontSize(textFieldWidth), false);
		// The name is stored on every pass, not only when it changes, so the stored value always
		// matches the field.
		PlayerInfo.SetPlayerName(PlayerColor.white, playerName, true);
		int dynamicSpace = dynamicGuiSpace.GetSizeScreenPixels();
		GUILayout.Space(dynamicSpace);
		GameInfo.AILevel = MultipleChoiceTextField("Artificial Intelligence:", GameInfo.AILevelNames,
			DPIHandler.ScaledFontSize(textFieldWidth), GameInfo.AILevel);
		// Black's name is refreshed after the level choice so it follows the selected AI level.
		PlayerInfo.SetPlayerName(PlayerColor.black, GameInfo.AIPlayerName, false);
		GUILayout.Space(dynamicSpace);
		boardLevel = MultipleChoiceTextField("Board Dimentions:", GameDimensions.boardNames,
			DPIHandler.ScaledFontSize(textFieldWidth), boardLevel);
		GameDimensions.Set(boardLevel);
		GUILayout.Space(dynamicSpace);
		GUILayout.Label("Your best achievement:  " + BestAchievement.Get());
		GUILayout.Space(dynamicSpace);
		StartGameOrBack(YesNoButtons(BestAchievement.Ready(), (int)screenRect.width, "Start Game!", "Back"));
		GUILayout.EndArea();
	}
	
	protected override bool AdditionalSettingsEnabled()
	{
		// Levels up to and including the free maximum pass; for example, with a maximum of 1,
		// level 1 returns true and level 2 is clamped to 1 with the notice shown.
		if (GameInfo.AILevel <= GameInfo.MaxAiLevelEnabledInFreeVersion)
			return true;
		
		msgWindowRect = aiWindowRect;
		windowMessage = "AI " + GameInfo.AILevelNames[GameInfo.AILevel] + " is available in full version only.";
		windowNoOption = "Skip, I'll play against basic AI...";
		GameInfo.AILevel = GameInfo.MaxAiLevelEnabledInFreeVersion;
		PlayerInfo.SetPlayerName(PlayerColor.black, GameInfo.AIPlayerName, false);
		return false;
	}
}
