/*
 * Draws the title menu with three buttons that load the AI setup, online connection and two-player
 * setup scenes, and quits on Escape after asking sibling components to destroy ads. Start builds
 * the menu rect for both orientations and resets player info; DrawMenuGUI lays the buttons out
 * inside that rect each frame.
 */
using UnityEngine;

public class WelcomeScreenGUI : MenuScreenGUIBase  {

	/// <summary>
	/// Sizes are given as fractions of the screen, with the DefaultPixels constants as the maximum
	/// pixel sizes.
	/// </summary>
	private const float welcomeMenuWidth = 0.51282054f;
	private const int maxWelMenuWidthDefaultPixels = 400;
	private const float welMenuHeight = 0.26923078f;
	private const float mainButtonHeight = 0.07692308f;
	private const int maxMainButtonHeightDefaultPixels = 60;
	private const float yOffsetP = -0.05f;
	
	private DynamicLength mainButtonHeightParam;
	private string button1Text = "Play against artificial intelligence";
	private string button2Text = "Play against an online opponent (beta)";
	private string button3Text = "Two players on the same device";

	void Start () {
		menuRect = new DualOrientationRect(
			new FixedAspectRect(0.5f, 0.52f - 0.2f*adOffsetL, welcomeMenuWidth, 
			welMenuHeight, maxWelMenuWidthDefaultPixels, TextAnchor.MiddleCenter),
			new FixedAspectBoundedRect(0.5f, 0.45f, welcomeMenuWidth, welMenuHeight, 
			menuWidthBound, 1f, maxWelMenuWidthDefaultPixels, TextAnchor.MiddleCenter));
		mainButtonHeightParam = new DynamicLength(mainButtonHeight, maxMainButtonHeightDefaultPixels);
		
		PlayerInfo.ResetPlayers();
	}
	
	protected override void DrawMenuGUI()
	{
		// All buttons stay disabled until the Facebook login step is finished or not needed.
		GUI.enabled = GameInfo.FacebookLoginEndedIfNeeded;
		
		GUI.contentColor = buttonsTextColor;
		GUI.backgroundColor = buttonsBgColor;
		// A copy, so that setting fixedHeight leaves the shared buttonStyle unchanged.
		GUIStyle localButtonStyle = new GUIStyle(buttonStyle);
		localButtonStyle.fixedHeight = mainButtonHeightParam.GetSizeScreenPixels();
		
		GUILayout.BeginArea(menuRect.GetScreenRect());
		if(GUILayout.Button(button1Text, localButtonStyle)) Application.LoadLevel("AI Setup Screen");
		GUILayout.Space(dynamicGuiSpace.GetSizeScreenPixels());
		if(GUILayout.Button(button2Text, localButtonStyle)) Application.LoadLevel("Connection Screen");
		GUILayout.Space(dynamicGuiSpace.GetSizeScreenPixels());
		if(GUILayout.Button(button3Text, localButtonStyle)) Application.LoadLevel("Two Player Setup Screen");
		GUILayout.EndArea();
	}
	
	protected override void OnEscape()
	{
		SendMessage("DestroyAds");
		Application.Quit();
	}
}
