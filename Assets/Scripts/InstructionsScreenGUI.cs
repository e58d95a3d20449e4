/*
 * Shows a scrollable instructions page: a yellow title, then each subtitle followed by its
 * paragraphs, with a Back button below. Start builds the texts table from the per-topic arrays and
 * creates the layout rects, and DrawGUI, called from the base class's OnGUI every frame, reads
 * them. Back and the Escape key both load the scene recorded in GameInfo.lastLoadedScreen, which
 * the menu screens set in their OnAwake.
 */
using UnityEngine;

public class InstructionsScreenGUI : ScreenGUIBase
{
	const float backButtonWidth = 0.15f;
	const int maxBackButtonWidthDefaultPixels = 100;
	const int defaultTitleSize = 21;
	const int defaultSubTitleSize = 16;
	const int defaultTextSize = 15;
	
	/// <summary>
	/// Built in Start from two FlexibleRect layouts and read every frame through GetScreenRect to
	/// place the title and the scroll view.
	/// </summary>
	DualOrientationRect instructionsRect; 			// centered in screen.
	
	FixedAspectRect backButtonRect;
	
	public Color titleColor = Color.yellow,
	textColor = new Color(1.0f, 1.0f, 1.0f);

	/// <summary>
	/// Kept between frames because BeginScrollView returns the updated position; storing it back is
	/// what keeps the page scrolled from one frame to the next.
	/// </summary>
	Vector2 scrollVector = Vector2.zero;

	// each subtitle corresponds to a text.
	// each line of text must be included in a separate variable (not string@).
	const string title = "Instructions";
	/// <summary>
	/// The length of this array sets both the size of texts and the number of sections drawn, so
	/// each new subtitle needs its own text array assigned at the matching index in Start;
	/// otherwise that slot of texts stays null and the foreach in DrawGUI throws.
	/// </summary>
	private string[] subTitles = new string[] {
		"About",
		"Setup",
		"Viewing the Game Board",
		"Moving",
		"Capturing",
		"Kinging",
		"Draw"
	};

	/// <summary>
	/// The first entry begins with a space because Start puts the header text in front of it.
	/// </summary>
	private string[] text0 = new string[] {
		// about
		" is a turn based strategy-puzzle game, played inside the volume of a three dimensional game board, enabling players to make moves in three physical dimensions.",
		"The goal of the game is to capture and remove all opponent game pieces. The player who cannot move because he has no pieces, or because all of his pieces are blocked, loses the game.",
		"The major challenge of this game is to develop special tactics and strategies that \"work\" in three dimensions. Naturally, the player also has to improve his three dimensional visual perception.",
		
		"However, game rules are quite simple. They are mostly just a 3D expansion of the traditional Checkers rules, and fully described below."
	};
	
	private string[] text1 = new string[] {
		// setup
		"The \"virtual\" box shaped game board consists of cubic cells arranged in a three dimensional grid. Board dimensions can be easily set in the game menu according to the desired difficulty level.",
		"Game board cells are either light colored or dark colored. The cells in which the game is played in are dark colored, and all other cells are light colored.",
		"Each player's pieces are initially positioned inside the dark colored cells of the first two (or three) rows closest to that player's side."
	};
	
	private string[] text2 = new string[] {
		// viewing the game board
		"You can easily view the game board interior through the board semi-transparent outer walls.",
		"For a complete and precise picture of the game scene, you can rotate the board vertically and horizontally to observe it from different angles, or reset to the initial viewing perspective by double clicking the screen."
	};
	
	private string[] text3 = new string[] {
		// moving
		"You can make only one move per turn. You must move. If you cannot move, you lose.",
		"Ordinary pieces move one cell, diagonally, forward. At starting position, all game pieces are \"ordinary\".",
		"Kings can move one or more cells diagonally, forward or backward.",
		"A piece can only move to a vacant cell.",
		"Moving a piece is done by clicking on it, and then clicking on one of the highlighted markers that indicate the optional moves for that piece. You can cancel a piece selection by clicking outside the board."
	};
	
	private string[] text4 = new string[] {
		// capturing
		"You capture an opponent's piece by jumping over it, diagonally, forward, to the adjacent vacant cell. A king can move one or more cells diagonally, forward or backward, and then jump over a piece at the same direction, to the adjacent vacant cell.",
		"You can make a multiple jump, with one piece only, if at the completion of a jump, you can jump over another opponent's piece.",
		"If you can jump, YOU MUST. And, a multiple jump must be completed. You cannot stop part way through a multiple jump. If you have a choice of jumps, you can choose among them, regardless of whether some of them are multiple, or not.",
		"A piece, whether it is a king or not, can jump a king."
	};
	
	private string[] text5 = new string[] {
		// kinging
		"When a piece reaches the last row by reason of a move, or as the completion of a \"jump\", it becomes a king, and that completes the move, or \"jump\". A piece that has just kinged, cannot continue jumping pieces, until the next move."
	};
	
	private string[] text6 = new string[] {
		// draw
		"A Draw is declared when neither player has moved an ordinary piece (a piece which is not a king), nor captured an opponent game piece, for five turns in a row.  The players will be given a proper notice at the last 2 turns before a draw might be declared."
	};
	
	// text array of texts.
	private string[][] texts;

	void Start ()
	{
		// GameObject.Find returns null when no "Text/Header" object exists in the scene, and
		// GetComponent then throws, so this screen needs that object.
		string about = GameObject.Find("Text/Header").GetComponent<GUIText>().text;
		// Runs once per instance; running it again would prefix the header a second time.
		text0[0] = about + text0[0];

		// The index of each array must match its subtitle, for example texts[3] (text3) is shown
		// under "Moving".
		texts = new string[subTitles.Length][];
		texts[0] = text0;
		texts[1] = text1;
		texts[2] = text2;
		texts[3] = text3;
		texts[4] = text4;
		texts[5] = text5;
		texts[6] = text6;

		// Both layouts are centred horizontally with a MiddleCenter anchor and no pixel cap
		// (int.MaxValue); the second is larger, 0.88 × 0.7115 of the screen against 0.769 ×
		// 0.6058.
		instructionsRect = new DualOrientationRect(new FlexibleRect(0.5f, 0.52884614f, 0.7692308f, 0.6057692f, int.MaxValue, int.MaxValue, TextAnchor.MiddleCenter),
		                                           new FlexibleRect(0.5f, 0.52692306f, 0.88f, 0.71153843f, int.MaxValue, int.MaxValue, TextAnchor.MiddleCenter));
		backButtonRect = new FixedAspectRect(0.5f, 0.96153843f, backButtonWidth, buttonHeight, maxBackButtonWidthDefaultPixels, TextAnchor.LowerCenter);
	}
	
	protected override void DrawGUI ()
	{
		// Styles are copied from the current skin label every frame, so they follow the DPI-scaled
		// font sizes that the base OnGUI sets just before DrawGUI.
		GUIStyle titleSty = new GUIStyle(GUI.skin.label);
		titleSty.fontSize = DPIHandler.ScaledFontSize(defaultTitleSize);
		
		GUIStyle textSty = new GUIStyle(GUI.skin.label);
		textSty.fontSize = DPIHandler.ScaledFontSize(defaultTextSize);
		
		GUIStyle subtitleSty = new GUIStyle(GUI.skin.label);
		subtitleSty.fontStyle = FontStyle.Italic;
		subtitleSty.fontSize = DPIHandler.ScaledFontSize(defaultSubTitleSize);

		GUILayout.BeginArea(instructionsRect.GetScreenRect());
		
		GUI.contentColor = titleColor;
		GUILayout.Label(title, titleSty);

		GUILayout.Space(dynamicGuiSpace.GetSizeScreenPixels());

		// get scroll bar theme
		int scrollBarWidth = DPIHandler.ScaledFontSize(defaultScrollWidth);
		// These change the shared skin itself, not a copy, so the scroll bar widths stay on that
		// skin for any later GUI drawn with it.
		GUI.skin.verticalScrollbar.fixedWidth = scrollBarWidth;
		GUI.skin.verticalScrollbarThumb.fixedWidth = scrollBarWidth;

		// leave space from the right for the scroll bar.
		GUI.skin.scrollView.padding.right = DPIHandler.ScaledFontSize(defaultTextSize);
		
		// open scrollable view
		scrollVector = GUILayout.BeginScrollView(scrollVector);
		for (int iter = 0; iter < subTitles.Length; ++iter)
		{
			// Subtitles use titleColor and their paragraphs use textColor, so the content color is
			// switched twice for each section.
			GUI.contentColor = titleColor;
			GUILayout.Label(subTitles[iter], subtitleSty);
			
			GUI.contentColor = textColor;
			
			foreach (string text in texts[iter])
			{
				// print all texts of the subject.
				GUILayout.Label(text, textSty);
			}
			
			// Adds a gap after each section, including the last one.
			GUILayout.Space(dynamicGuiSpace.GetSizeScreenPixels());
		}
		GUILayout.EndScrollView();
		GUILayout.EndArea();

		// The button is drawn after EndArea, so backButtonRect is placed in whole-screen
		// coordinates and does not scroll.
		GUI.contentColor = ScreenGUIBase.buttonsTextColor;
		GUI.backgroundColor = ScreenGUIBase.buttonsBgColor;
		if (GUI.Button(backButtonRect.GetScreenRect(), "Back", ScreenGUIBase.buttonStyle))
		{
			Application.LoadLevel(GameInfo.lastLoadedScreen);
		}
	}

	/// <summary>
	/// Called from the base Update when Escape is pressed; it does the same as the Back button.
	/// </summary>
	protected override void OnEscape ()
	{
		Application.LoadLevel(GameInfo.lastLoadedScreen);
	}
}
