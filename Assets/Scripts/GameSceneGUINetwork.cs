/*
 * Runs the network match screen: the master client plays black, the other client white, and a
 * single `currentState` value picks which modal window `OnGUIDrawWindows` shows each frame. Photon
 * RPCs carry surrender, draw offers, the rematch handshake and chat messages between the two
 * clients, and each RPC moves the receiving client's state. `FixedUpdate` enforces the rematch and
 * draw-offer timeouts. The disconnect callbacks move the state to the ending windows.
 * `EnableUserControl` and `DisableUserControl` decide whether the Offer Draw button works;
 * `drawOfferedThisTurn` allows one offer per own turn.
 */
using System;
using UnityEngine;

public class GameSceneGUINetwork : GameSceneGUI
{
    private const float menuButtonWidth = 0.11282051f;
    private const int maxMenuButtonWidth = 88;

    /// <summary>
    /// Timeouts in seconds, measured against `Time.time` in `FixedUpdate`. A rematch request is
    /// dropped after 30 s. An incoming draw offer is accepted automatically after 60 s, with a
    /// countdown shown during its last 20 s.
    /// </summary>
    private const float maxWaitingTimeNewGame = 30.0f;
    private const float maxWaitingTimeDrawOffer = 60.0f;
    private const float warningTimeDrawOffer = 20.0f;

    /// <summary>
    /// Each state maps to exactly one branch of `OnGUIDrawWindows`. Most states return to `idle`
    /// when their window is answered.
    /// </summary>
    private enum State {idle, waiting, otherPlayerWaiting, otherPlayerDisconnected, ensureSurrender, drawOffered, drawOfferedByOtherPlayer, drawRejectedByOtherPlayer, disconnected, pressedESC};
    private FixedAspectRect leftButton1Rect;
    private DualOrientationRect leftButton2Rect;
    private bool enableUserControl;
    /// <summary>
    /// Set when this player sends a draw offer and cleared by `EnableUserControl`, so at most one
    /// offer can be made per own turn.
    /// </summary>
    private bool drawOfferedThisTurn;

    private State currentState;
    private PlayerColor myColor;
    private float newGameOfferTime;
    private float drawOfferTime;

    private string playerName;
    private string otherPlayerName;

    /// <summary>
    /// Starts with three newlines, so the chat area always holds three older lines plus the newest.
    /// `UpdateChat` drops the first line each time it appends one.
    /// </summary>
    private string chatHistory = "\n\n\n";
    private string currentChatMessage = string.Empty;
    private bool enableChat = true;

    /// <summary>
    /// Countdown text appended to the draw-offer prompt; it stays empty until the last 20 s of an
    /// incoming offer.
    /// </summary>
    private string secondsForDraw = string.Empty;

    /// <summary>
    /// The master client always takes black and the joining client white. The player names are
    /// looked up by those colors.
    /// </summary>
    private void Start()
    {
        //determine player and color
        if (PhotonNetwork.isMasterClient)
        {
            myColor = PlayerColor.black;
            playerName = PlayerInfo.GetPlayerName(PlayerColor.black);
            otherPlayerName = PlayerInfo.GetPlayerName(PlayerColor.white);
        }
        else
        {
            myColor = PlayerColor.white;
            playerName = PlayerInfo.GetPlayerName(PlayerColor.white);
            otherPlayerName = PlayerInfo.GetPlayerName(PlayerColor.black);
        }

        //initialize GUI rects
        leftButton1Rect = new FixedAspectRect(borderSpace, borderSpace,
                              menuButtonWidth, menuButtonHeight, maxMenuButtonWidth, TextAnchor.UpperLeft);
        leftButton2Rect = new DualOrientationRect(
                                  new FixedAspectRect(borderSpace, relY2L,
                                      menuButtonWidth, menuButtonHeight, maxMenuButtonWidth, TextAnchor.UpperLeft),
                                  new FixedAspectRect(borderSpace, relY2P,
                                      menuButtonWidth, menuButtonHeight, maxMenuButtonWidth, TextAnchor.UpperLeft)
                          );
        //move toast messages to make space for the Draw offer button
        if (!GameInfo.IsFreeVersion)
        {
            // In portrait, shifts the toast messages up by the height of the second menu button so
            // they do not cover Offer Draw. This happens only when the build is not the free
            // version.
            GameObject.Find("Messages").SendMessage("AdjustPortraitYOffset", -(int)leftButton2Rect.GetScreenRect().height);
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // OnDisconnectedFromPhoton leaves State.pressedESC in place, so the "You Lost..."
            // window stays whenever that callback comes.
            PhotonNetwork.Disconnect();
            // The state is set after `Disconnect` is called; `OnDisconnectedFromPhoton` leaves
            // `pressedESC` unchanged.
            currentState = State.pressedESC;
        }
    }

    //photon does not provide a way to check if one player times out, so this is implemented
    private void FixedUpdate()
    {
        // Polls the two timed states each physics step; all other states are ignored here.
        switch (currentState)
        {
            case State.waiting:
                // Example: a rematch request sent at `Time.time` 10.0 gives up at 40.0. The client
                // leaves the room and shows the opponent-left window.
                if (Time.time - newGameOfferTime >= maxWaitingTimeNewGame)
                {
                    PhotonNetwork.LeaveRoom();
                    currentState = State.otherPlayerDisconnected;
                }
                break;
            case State.drawOfferedByOtherPlayer:
                // Example: an offer received at 100.0 is accepted for both players at 160.0. At
                // 145.3 the countdown reads ceil(60 − 145.3 + 100) = ceil(14.7) = "15 sec.".
                if (Time.time - drawOfferTime >= maxWaitingTimeDrawOffer)
                {
                    GetComponent<PhotonView>().RPC("DrawAccepted", PhotonTargets.All);
                }
                else if (Time.time - drawOfferTime >= maxWaitingTimeDrawOffer - warningTimeDrawOffer)
                {
                    secondsForDraw = Mathf.Ceil(maxWaitingTimeDrawOffer - Time.time + drawOfferTime).ToString() + " sec.";
                }
                break;
            default:
                break;
        }
    }

    protected override void DrawMenuLeftButtons()
    {
        //set up styles
        GUIStyle menuButtonStyle = new GUIStyle(GUI.skin.button);
        menuButtonStyle.fontSize = DPIHandler.ScaledFontSize(16);

        if (GUI.Button(leftButton1Rect.GetScreenRect(), "Surrender", menuButtonStyle))
        {
            currentState = State.ensureSurrender;
        }

        // `&=` keeps any disabling already in effect. On top of that, the button works only on
        // this player's turn and only if no offer was made this turn.
        GUI.enabled &= enableUserControl && !drawOfferedThisTurn;
        if (GUI.Button(leftButton2Rect.GetScreenRect(), "Offer Draw", menuButtonStyle))
        {
            drawOfferedThisTurn = true;
            // Only the opponent is told; this client shows the waiting window in `drawOffered`
            // until the offer is cancelled, accepted or rejected.
            GetComponent<PhotonView>().RPC("OtherPlayerOfferedDraw", PhotonTargets.Others);

            currentState = State.drawOffered;
        }
    }

    /// <summary>
    /// Phrases the result from this client's point of view: "You Won!" for a win, the opponent's
    /// name otherwise. An unknown result logs an error and returns null.
    /// </summary>
    protected override string ToMessage(GameResult gameResult)
    {
        switch (gameResult)
        {
            case GameResult.blackWin:
                return myColor.Equals(PlayerColor.black) ? "You Won!" : (otherPlayerName + " Won.");
            case GameResult.whiteWin:
                return myColor.Equals(PlayerColor.white) ? "You Won!" : (otherPlayerName + " Won.");
            case GameResult.draw:
                return "Draw Game.";
            default:
                Debug.LogError("Unexpected game result");
                return null;
        }
    }

    /// <summary>
    /// The chat is drawn before the state window on every call. Each state that shows a modal
    /// window returns true; `idle` and `otherPlayerWaiting` return false.
    /// </summary>
    protected override bool OnGUIDrawWindows()
    {
        DrawChatWindow();

        switch (currentState)
        {
            case State.idle:
                return false;
            case State.waiting:
                GUILayout.Window(0, msgWindowRect.GetScreenRect(), PlayerWaitingWindow, GetGameEndMessage());
                return true;
            case State.otherPlayerWaiting:
                // A rematch challenge adds a line to the existing game-end window instead of
                // opening a modal window, so this branch returns false.
                PopUpSameGameEndWindowWithLine(otherPlayerName + " has challenged you for another game!");
                return false;
            case State.otherPlayerDisconnected:
                // An empty game-end message means the game was still running when the opponent
                // left. In that case this player is shown as the winner.
                string msg = GetGameEndMessage().Equals(string.Empty) ? "You Won." : GetGameEndMessage();
                GUILayout.Window(0, msgWindowRect.GetScreenRect(), OtherPlayerLeftWindow, msg);
                return true;
            case State.ensureSurrender:
                GUILayout.Window(0, msgWindowRect.GetScreenRect(), EnsureSurrenderWindow, String.Empty);
                return true;
            case State.drawOffered:
                GUILayout.Window(0, msgWindowRect.GetScreenRect(), PlayerWaitingWindow, "Draw Offer.");
                return true;
            case State.drawOfferedByOtherPlayer:
                GUILayout.Window(0, msgWindowRect.GetScreenRect(), DrawOfferWindow, "Draw Offer.");
                return true;
            case State.drawRejectedByOtherPlayer:
                GUILayout.Window(0, msgWindowRect.GetScreenRect(), DrawRejectedWindow, "Draw Offer.");
                return true;
            case State.disconnected:
                GUILayout.Window(0, msgWindowRect.GetScreenRect(), DisconnectedWindow, string.Empty);
                return true;
            case State.pressedESC:
                // Escape reuses the disconnected window but titles it as a loss.
                GUILayout.Window(0, msgWindowRect.GetScreenRect(), DisconnectedWindow, "You Lost...");
                return true;
            default:
                Debug.LogError("Unexpected user state.");
                return false;
        }
    }

    private void PlayerWaitingWindow(int windowID)
    {
        GUI.contentColor = gameColors.infoColor;

        DPIHandler.SpaceCorrectionForAndroid();

        GUILayout.Label("Waiting for " + otherPlayerName + " response...");
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("Cancel"))
        {
            // While waiting for a rematch, Cancel leaves the game, which also disconnects. While a
            // draw offer is pending, `CancelDrawOffer` goes to all clients, so both clients return
            // to `idle` and the opponent's offer window closes.
            switch (currentState)
            {
                case State.waiting:
                    ExitGame();
                    break;
                case State.drawOffered:
                    GetComponent<PhotonView>().RPC("CancelDrawOffer", PhotonTargets.All);
                    break;
                default:
                    Debug.LogError("Unexpected user state.");
                    break;
            }
        }
    }

    [PunRPC]
    private void CancelDrawOffer()
    {
        currentState = State.idle;
    }

    private void OtherPlayerLeftWindow(int windowID)
    {
        GUI.contentColor = gameColors.infoColor;

        DPIHandler.SpaceCorrectionForAndroid();

        GUILayout.FlexibleSpace();
        GUILayout.Label(otherPlayerName + " has left the game.");
        if (GUILayout.Button("OK"))
        {
            // Calls `base.ExitGame` directly, bypassing this class's override and its
            // `PhotonNetwork.Disconnect` call.
            base.ExitGame();
        }
    }

    private void DisconnectedWindow(int windowID)
    {
        GUI.contentColor = gameColors.infoColor;

        DPIHandler.SpaceCorrectionForAndroid();

        GUILayout.Label("Disconnected from server.");
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("OK"))
        {
            base.ExitGame();
        }
    }

    private void EnsureSurrenderWindow(int windowID)
    {
        GUI.contentColor = gameColors.infoColor;

        GUILayout.Label("Do you really want to surrender?");
        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();
        // Surrendering resets the local state, tells the opponent, and shows the loss with the
        // play-again prompt locally.
        if (GUILayout.Button("Yes"))
        {
            currentState = State.idle;

            GetComponent<PhotonView>().RPC("OtherPlayerSurrendered", PhotonTargets.Others);
            PopUpGameEndWindow(otherPlayerName + " Won.", contentPlayAgain);
        }
        if (GUILayout.Button("No"))
        {
            currentState = State.idle;
        }
        GUILayout.EndHorizontal();
    }

    private void DrawOfferWindow(int windowID)
    {
        GUI.contentColor = gameColors.infoColor;
        DPIHandler.SpaceCorrectionForAndroid();

        GUILayout.Label(otherPlayerName + " offered a draw.\nDo you agree? " + secondsForDraw);
        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Yes"))
        {
            // Accepting is sent to all clients, so both show "Draw Game." in the same way.
            GetComponent<PhotonView>().RPC("DrawAccepted", PhotonTargets.All);
        }
        if (GUILayout.Button("No"))
        {
            currentState = State.idle;
            // Only the local state is cleared here; the opponent is moved to
            // `drawRejectedByOtherPlayer`.
            GetComponent<PhotonView>().RPC("OtherPlayerRejectedDraw", PhotonTargets.Others);
        }
        GUILayout.EndHorizontal();
    }

    private void DrawRejectedWindow(int windowID)
    {
        GUI.contentColor = gameColors.infoColor;
        DPIHandler.SpaceCorrectionForAndroid();

        GUILayout.Label(otherPlayerName + " rejected the draw offer.");
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("OK"))
        {
            currentState = State.idle;
        }
    }

    [PunRPC]
    private void OtherPlayerSurrendered()
    {
        currentState = State.idle;
        PopUpGameEndWindow("You Won!", otherPlayerName + " surrendered!\nDo you want to play again?");
    }

    [PunRPC]
    private void OtherPlayerOfferedDraw()
    {
        // Records when the offer arrived, for the 60 s auto-accept in `FixedUpdate`.
        drawOfferTime = Time.time;
        currentState = State.drawOfferedByOtherPlayer;
    }

    [PunRPC]
    private void OtherPlayerRejectedDraw()
    {
        currentState = State.drawRejectedByOtherPlayer;
    }

    [PunRPC]
    private void DrawAccepted()
    {
        currentState = State.idle;
        PopUpGameEndWindow("Draw Game.", contentPlayAgain);
    }

    protected override void OnPlayAgainYes()
    {
        // From `idle` this client becomes the challenger. From `otherPlayerWaiting` the opponent
        // is already waiting, so `StartGame` runs on both clients at once.
        switch (currentState)
        {
            case State.idle:
                WaitForOtherPlayer();
                break;
            case State.otherPlayerWaiting:
                GetComponent<PhotonView>().RPC("StartGame", PhotonTargets.All);
                break;
            default:
                Debug.LogError("Unexpected user state");
                break;
        }
    }

    private void WaitForOtherPlayer()
    {
        // The timestamp starts the 30 s rematch timeout.
        newGameOfferTime = Time.time;
        currentState = State.waiting;
        GetComponent<PhotonView>().RPC("OtherPlayerWaiting", PhotonTargets.Others);
    }

    [PunRPC]
    private void OtherPlayerWaiting()
    {
        // If both players click at about the same time, each may receive the other's request while
        // already waiting; then each starts the other's game, so both reload once.
        switch (currentState)
        {
            case State.idle:
                currentState = State.otherPlayerWaiting;
                break;
            case State.waiting:
                // Only the other client is told to start. It sends the same RPC back from its own
                // waiting state.
                GetComponent<PhotonView>().RPC("StartGame", PhotonTargets.Others);
                break;
            default:
                Debug.LogError("Unexpected user state");
                break;
        }
    }

    public override void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        // The callback is ignored when it reports this client's own player.
        if(player.Equals(PhotonNetwork.player)) 
            return;

        // The state is set after disconnecting; `OnDisconnectedFromPhoton` keeps
        // `otherPlayerDisconnected` instead of overwriting it.
        PhotonNetwork.Disconnect();
        currentState = State.otherPlayerDisconnected;
    }

    public override void OnDisconnectedFromPhoton()
    {
        // The opponent-left and Escape windows stay, even when this callback comes after them.
        if (!currentState.Equals(State.otherPlayerDisconnected) && !currentState.Equals(State.pressedESC))
            currentState = State.disconnected;
    }

    protected override void ExitGame()
    {
        // Disconnects from Photon before the base exit runs.
        PhotonNetwork.Disconnect();
        base.ExitGame();
    }

    //these hooks are called when its the users turn to move and are not called during messages
    private void EnableUserControl()
    {
        // Each new own turn allows one fresh draw offer.
        enableUserControl = true;
        drawOfferedThisTurn = false;
    }

    private void DisableUserControl()
    {
        enableUserControl = false;
    }

    private void DrawChatWindow()
    {
        // Once `DisableChat` has been received, the chat is no longer drawn or read.
        if (!enableChat)
        {
            return;
        }

        //disable interaction when a player disconnected
        GUI.enabled = !currentState.Equals(State.otherPlayerDisconnected);

        //set up styles
        GUIStyle chatWindowStyle = new GUIStyle(GUI.skin.label);
        chatWindowStyle.fontSize = DPIHandler.ScaledFontSize(16);
        GUIStyle messageFieldStyle = new GUIStyle(GUI.skin.textField);
        messageFieldStyle.fontSize = DPIHandler.ScaledFontSize(16);

        GUILayout.BeginArea(new Rect(10, 120, 300, 110));
        GUILayout.Label(chatHistory, chatWindowStyle);

        GUILayout.BeginHorizontal();

        GUILayout.Label(">", chatWindowStyle);
        // The input field widens from 80 to 170 once the message reaches 10 characters.
        int fieldWidth = currentChatMessage.Length < 10 ? 80 : 170;
        // The `TextField` accepts 24 characters, but the trimming below keeps at most 23, so one
        // slot stays free for the newline that Enter inserts.
        int messageMaxLength = 24;

        //text field for message
        currentChatMessage = GUILayout.TextField(currentChatMessage, messageMaxLength, messageFieldStyle, GUILayout.MinWidth(fieldWidth));

        //send message on Enter
        int charIndex = currentChatMessage.IndexOf("\n");
        // A newline in the field means Enter was pressed. "hi\n" has the newline at index 2 =
        // Length − 1 and sends "name: hi". "h\ni" has it at index 1 and sends "name: hi" too. A
        // lone "\n" sends nothing.
        if (charIndex != -1)
        {
            if (currentChatMessage.Length > 1)
            {
                //send message if there is something else there except the enter key
                if (charIndex < currentChatMessage.Length - 1)
                {
                    //just in case the user presses enter somewhere in the middle of the message 
                    GetComponent<PhotonView>().RPC("UpdateChat", PhotonTargets.All,
                        playerName + ": " + currentChatMessage.Substring(0, charIndex) + currentChatMessage.Substring(charIndex + 1));
                }
                else if (charIndex == currentChatMessage.Length - 1)
                {
                    //the default scenario where the users sends the message by pressing enter
                    GetComponent<PhotonView>().RPC("UpdateChat", PhotonTargets.All,
                        playerName + ": " + currentChatMessage.Substring(0, currentChatMessage.Length - 1));  // exclude the "\n"
                }
            }
            // The field is cleared whenever a newline was found, even if nothing was sent.
            currentChatMessage = string.Empty;
        }

        // do not accept new input if the message is full
        if (currentChatMessage.Length > messageMaxLength - 1)
        {
            // Example: a 24-character message is cut to its first 23 characters.
            currentChatMessage = currentChatMessage.Substring(0, messageMaxLength - 1);
        }
        GUILayout.Space(210);

        GUILayout.EndHorizontal();

        GUILayout.EndArea();

        // Re-enables GUI so controls drawn after the chat are not left disabled by the disconnect
        // check above.
        GUI.enabled = true;
    }

    [PunRPC]
    private void UpdateChat(string message)
    {
        // Keeps a fixed line count. For example, "\n\nA: hi" plus "B: yo" becomes "\nA: hi\nB:
        // yo": the first line is dropped and the new message is appended.
        chatHistory = chatHistory.Substring(chatHistory.IndexOf("\n") + 1) + '\n' + message;
    }

    [PunRPC]
    private void DisableChat()
    {
        enableChat = false;
    }
}
