/*
 * Prepares the GUI. Awake initializes DPIHandler and PlayerInfo and colours the turn, message and
 * player-info texts from the GameColors on the "Game Info" object. Start, and each FixedUpdate
 * that sees a new screen orientation, broadcasts SetPortraitLayout or SetLandscapeLayout to this
 * object and its children.
 */
using UnityEngine;

public class DisplayAdjuster : MonoBehaviour {

    private ScreenOrientation screenOrientation;

    void Awake() {
        // Done in Awake so these are ready before any Start method, such as Display's, which reads
        // player names.
        DPIHandler.Initialize();
        PlayerInfo.Initialize();
        SetDisplayColors();
    }
    
    void Start() {
        AdjustLayoutOrientation();
    }

    private void SetDisplayColors() {
        GameColors gameColors = GameObject.Find("Game Info").GetComponent<GameColors>();
        transform.FindChild("Player Turn").GetComponent<GUIText>().color = gameColors.guiButtonsColor;
        GUIText messageText = transform.FindChild("Messages").GetComponent<GUIText>();
        messageText.color = gameColors.messagesColor;

        GUIText[] playerDisplayTexts = 
            transform.FindChild("Black Player Display").GetComponentsInChildren<GUIText>();

        foreach (GUIText displayText in playerDisplayTexts) {
            displayText.color = gameColors.infoColor;
        }

        playerDisplayTexts = 
            transform.FindChild("White Player Display").GetComponentsInChildren<GUIText>();
        
        foreach (GUIText displayText in playerDisplayTexts) {
            displayText.color = gameColors.infoColor;
        }
    }

    private void AdjustLayoutOrientation() {
        screenOrientation = Screen.orientation;
        
        if (screenOrientation.Equals(ScreenOrientation.Portrait)) {
            // Only Portrait counts as portrait; every other orientation gets the landscape layout.
            BroadcastMessage("SetPortraitLayout");
        } else {
            BroadcastMessage("SetLandscapeLayout");
        }
    }

    void FixedUpdate() {
        // Polls every physics step, and the stored orientation keeps the broadcast from repeating.
        if(!Screen.orientation.Equals(screenOrientation)) {
            AdjustLayoutOrientation();
        }
    }  
}
