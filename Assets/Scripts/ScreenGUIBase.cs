using UnityEngine;

public abstract class ScreenGUIBase : MonoBehaviour
{
	// Button, Area Border and GUI Space graphical & measurements settings.
	protected const float borderSpace = 0.03846154f;
	
	protected const float buttonHeight = 0.051282052f;
	protected const int maxButtonHeightDefaultPixels = 40;
	
	protected const float guiSpace = 0.012820513f; // measured for 360
	protected const int maxGuiSpaceDefaultPixels = 10;

	protected const int defaultScrollWidth = 20; // default scroll bar icon width.
	
	protected DynamicLength dynamicButtonHeight, dynamicGuiSpace;

	public GUISkin guiSkin;
	protected static GUIStyle buttonStyle;

	static Color screenColor = new Color(40.0f/255, 45.0f/255, 45.0f/255);

	protected static Color
		buttonsTextColor = new Color(240.0f/255, 1.0f, 0.0f),
		buttonsBgColor = new Color(100.0f/255, 100.0f/255, 200.0f/255);
	
	/// <summary>
	/// Static, so the first screen's skin is used by every later screen, even if their inspector
	/// skin differs.
	/// </summary>
	static GUISkin menuDefaultSkin = null;

	protected bool enableGUI = true;

	// Abstract to all GUI. Every screen which derives from this, will
	// be able to set it's own GUI, and have all the functions.
	protected abstract void DrawGUI();
	protected abstract void OnEscape();

	void Awake()
	{
		// screen colors.
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>().backgroundColor = screenColor;
		
		// Called again on every OnGUI pass in AdjustFontsSize so a change in resolution is picked
		// up.
		DPIHandler.Initialize();
		
		dynamicButtonHeight = new DynamicLength(buttonHeight, maxButtonHeightDefaultPixels);
		dynamicGuiSpace = new DynamicLength(guiSpace, maxGuiSpaceDefaultPixels);
		
		if (menuDefaultSkin == null)
		{
			menuDefaultSkin = guiSkin;
		}
		
		OnAwake();
	}
	
	// Base class Awake.
	protected virtual void OnAwake()
	{
	}
	
	void OnGUI ()
	{
		AdjustFontsSize();

		// Set before DrawGUI so derived screens start each pass from enableGUI; they may override
		// it per control.
		GUI.enabled = enableGUI;

		DrawGUI();
	}

	void AdjustFontsSize()
	{
		// dpi size correcction
		DPIHandler.Initialize();
		
		// button size correction
		int labelFontSize = DPIHandler.ScaledFontSize(16);
		
		// The shared skin is changed in place each pass, so these sizes persist across scenes.
		menuDefaultSkin.label.fontSize = labelFontSize;
		menuDefaultSkin.textField.fontSize = labelFontSize;
		menuDefaultSkin.window.fontSize = labelFontSize;

		// Scales the skin's own button size, which is never rewritten, so the scaling does not
		// compound from pass to pass.
		int originalButtonSize = DPIHandler.ScaledFontSize(menuDefaultSkin.button.fontSize);

		buttonStyle = new GUIStyle(menuDefaultSkin.button);
		buttonStyle.fontSize = originalButtonSize;
		buttonStyle.fixedHeight = dynamicButtonHeight.GetSizeScreenPixels();
		
		GUI.skin = menuDefaultSkin;
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnEscape();
		}
	}
}
