/*
 * Shows whose turn it is and game messages through two GUIText children. Start builds both turn
 * labels, FirstTurn picks the starting index and SwitchPlayers alternates it. PrintMessage
 * word-wraps text in portrait. The two layout coroutines are reached by name through
 * DisplayAdjuster's BroadcastMessage, and they re-wrap the current message once the screen size
 * matches the new orientation.
 */
using UnityEngine;
using System.Collections;

public class Display : MonoBehaviour {

    private GUIText turnDisplay;
    private GUIText messageDisplay;
    /// <summary>
    /// Indexed by the enum's GetHashCode, which is its underlying value; black and white must be 0
    /// and 1.
    /// </summary>
    private string[] playerTurnLabels = new string[2];
    /// <summary>
    /// Stays −1 until FirstTurn; a SwitchPlayers call before that would land on index 0.
    /// </summary>
    private int current = -1;
 
    void Start () {
        turnDisplay = transform.FindChild("Player Turn").GetComponent<GUIText>();
        messageDisplay = transform.FindChild("Messages").GetComponent<GUIText>();
        turnDisplay.text = string.Empty;
        messageDisplay.text = string.Empty;
        playerTurnLabels[PlayerColor.white.GetHashCode()] = PlayerInfo.GetPlayerName(PlayerColor.white) + " Turn";
        playerTurnLabels[PlayerColor.black.GetHashCode()] = PlayerInfo.GetPlayerName(PlayerColor.black) + " Turn";

        if (GameInfo.gameMode.Equals(GameMode.AI) || GameInfo.gameMode.Equals(GameMode.network)) {
            // In AI and network games the local user's label is replaced, so only the opponent is
            // shown by name.
            playerTurnLabels[PlayerInfo.GetApplicationUserColor().GetHashCode()] = "Your Turn";
        }
    }

    public void FirstTurn(PlayerColor player) {
        current = player.GetHashCode();
        turnDisplay.text = playerTurnLabels[current];
        
        if (GameInfo.gameMode.Equals(GameMode.AI)) {
            // Against the AI no first-move message is printed.
            return;
        }

        if (GameInfo.gameMode.Equals(GameMode.network) && PlayerInfo.GetApplicationUserColor().Equals(player)) {
            PrintMessage("You were randomly chosen to make the first move.");
            return;
        }

        PrintMessage(PlayerInfo.GetPlayerName(player) + " was randomly chosen to make the first move.");
    }

    public void SwitchPlayers() {
        // Alternates between 0 and 1, e.g. 1 becomes 0.
        current = (current + 1) % 2;
        turnDisplay.text = playerTurnLabels[current];
    }

    public void PrintMessage(string message) {
        if (Screen.orientation.Equals(ScreenOrientation.Portrait)) {
            messageDisplay.text = AdjustToScreenSize(message);
        } else {
            messageDisplay.text = message;
        }
    }

    public void ClearMessage() {
        messageDisplay.text = string.Empty;
    }

    private string AdjustToScreenSize(string message) {
        if (message.Length == 0) {
            return string.Empty;
        }

        // Flattening existing line breaks lets the same text be re-wrapped for a new width.
        string s = message.Replace("\n", " ");

        if (s.StartsWith(" ")) {
            s = s.Remove(0, 1);
        }

        // Counts each character as half the font size wide and uses 85% of the width; e.g. width
        // 600 and size 20 give 0.85 × 600 / 10 = 51 characters.
        int maxCharsPerRow = Mathf.RoundToInt(0.85f * Screen.width / (messageDisplay.fontSize / 2f));
        int currentCharIndex = 0;
        int previousCharIndex = 0;

        while(currentCharIndex != -1) {
            // IndexOf returns −1 after the last space, which ends the loop and also fails the
            // length test.
            currentCharIndex = s.IndexOf(' ', currentCharIndex + 1);

            // Breaks at the first space that reaches the limit, so a row can be longer than
            // maxCharsPerRow. The newline goes in at the space, and the space, now one place to
            // the right, is removed.
            if (currentCharIndex - previousCharIndex >= maxCharsPerRow) {
                s = s.Insert(currentCharIndex, "\n");
                s = s.Remove(currentCharIndex + 1, 1);
                previousCharIndex = currentCharIndex + 1;
            }
        }

        return s;
    }

    IEnumerator SetPortraitLayout() {
        // Screen size can still reflect the old orientation, so the coroutine waits until width
        // and height match the new one.
        while (Screen.width > Screen.height) {
            yield return new WaitForEndOfFrame();
        }
        
        // messageDisplay is set in this component's Start, which may not have run when the
        // broadcast arrives.
        if (messageDisplay != null) {
            messageDisplay.text = AdjustToScreenSize(messageDisplay.text);
        }
    }

    IEnumerator SetLandscapeLayout() {
        while (Screen.width < Screen.height) { 
            yield return new WaitForEndOfFrame();
        }

        if (messageDisplay != null) {
            messageDisplay.text = AdjustToScreenSize(messageDisplay.text);
        }
    }
}
