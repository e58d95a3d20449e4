/*
 * Connects to Photon on Awake, makes up to three connection attempts on ordinary failures, and
 * reports each outcome to sibling components through SendMessage. After the lobby is joined it
 * applies the free-version player limits, then turns each room list update into MatchInfo entries
 * split into open and closed lists, capping how many closed ones are sent. NewGame creates a
 * two-player room, or rewrites the current room's properties, and JoinGame enters a room; if
 * already in one it leaves first and finishes the join in OnJoinedLobby. When a second player
 * arrives, the master closes the room and calls the StartGame RPC on all clients, which load the
 * game scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MultiplayerServer : Photon.PunBehaviour
{
	//Server Setup
	private const int LIMIT_FOR_FREE_USERS = 10;
	/// <summary>
	/// Free users are turned away above 14 players in total, or above 10 when more than one player
	/// is on the master server rather than in a room.
	/// </summary>
	private const int LIMIT_FOR_FREE_USERS_WHEN_OPEN_MATCH_EXISTS = 14;
	/// <summary>
	/// Closed games only fill the slots left after the open ones: 7 open games leave 3 closed
	/// slots, and 12 open games leave none.
	/// </summary>
	private const int MAX_UNAVAILABLE_GAMES_IN_LIST = 10;
	/// <summary>
	/// Passed as the game version to ConnectUsingSettings, so only clients using the same string
	/// meet in the same lobby and rooms.
	/// </summary>
	private const string networkApi = "Network_1.0";
	/// <summary>
	/// Scene loaded by StartGame on every client.
	/// </summary>
	private const string gameLevelName = "Game Scene";
	
	/// <summary>
	/// The count includes the first attempt made in Awake.
	/// </summary>
	private const int MAX_CONNECTION_ATTEMPTS = 3;				//Quantidade de tentativas de conexão em caso de CaseFailedToConnect
	
	//Instance
	public bool runInBackground;
	
	//
	private int connectionAttempts;
	/// <summary>
	/// Both lists are rebuilt from scratch on each room list update.
	/// </summary>
	private List<MatchInfo> availableGames = new List<MatchInfo>();
	private List<MatchInfo> closedGames = new List<MatchInfo>();
	/// <summary>
	/// Pending join, set when JoinGame had to leave a room first; it is consumed in OnJoinedLobby.
	/// </summary>
	private MatchInfo matchToJoin;
	
	private void Awake()
	{
		Application.runInBackground = runInBackground;
		
		PhotonNetwork.automaticallySyncScene = true;
		PhotonNetwork.ConnectUsingSettings(networkApi);
		// Counts the connection started just above as attempt 1.
		connectionAttempts = 1;
		
		Debug.Log("Connecting to Photon Server...");
	}

	#region Connection Messages

    /// <summary>
    /// A failed first connection goes through the same classification as a dropped one.
    /// </summary>
    public override void OnFailedToConnectToPhoton(DisconnectCause cause) {
		CaseConnectionFail(cause);
    }
	
	public override void OnConnectionFail(DisconnectCause cause)
	{
		// Acts only when the client is not connected and ready, and starts a new attempt only if
		// none is already connected or in progress, so two connections are never started at once.
		if(!PhotonNetwork.connectedAndReady)
		{
			SendMessage("Disconnected");
			if(!PhotonNetwork.connected && ! PhotonNetwork.connecting)
				CaseConnectionFail(cause);
		}
	}
	
	private void CaseConnectionFail(DisconnectCause cause)
	{
		Debug.Log("Connection Failed: " + cause.ToString());
		// Both user-limit causes are reported as ServerFull with no retry; every other cause goes
		// to the retry path.
		switch(cause)
		{
			case DisconnectCause.DisconnectByServerUserLimit:
				SendMessage("ServerFull");
				break;
			case DisconnectCause.MaxCcuReached:                       //HIT: IP LIMITATION
				SendMessage("ServerFull");
				break;
			default:
				CaseFailedToConnect();
				break;
		}
	}
	
	private void CaseFailedToConnect()
	{
		// Attempt 1 retries as 2 and attempt 2 retries as 3; at 3 it gives up and reports
		// UnableToConnectToServer.
		if(connectionAttempts < MAX_CONNECTION_ATTEMPTS)
		{
			PhotonNetwork.ConnectUsingSettings(networkApi);
			connectionAttempts ++;
			Debug.Log("Connecting to Photon Server... attempt no. " + connectionAttempts);
		}
		else
			SendMessage("UnableToConnectToServer");
	}

	public override void OnJoinedLobby()
	{
		Debug.Log("Joined Lobby.");
		// Reset to 0 so that a later failure gets three more retries, counting 0 to 1 to 2 to 3.
		connectionAttempts = 0;
		
		// Finishes a join that JoinGame deferred; this path skips the free-version checks below.
		if(matchToJoin != null)
		{
			JoinGame(matchToJoin, PhotonNetwork.playerName);
			return;
		}

		//Free Version Setup
		if(!GameInfo.IsFreeVersion)				//Full Version: Connect
		{
			SendMessage("ConnectedToServer");
			return;
		}
		else if(PhotonNetwork.countOfPlayers > LIMIT_FOR_FREE_USERS_WHEN_OPEN_MATCH_EXISTS ||
			(PhotonNetwork.countOfPlayers > LIMIT_FOR_FREE_USERS && PhotonNetwork.countOfPlayersOnMaster > 1))		//Free Version, User Limit Reached: Disconnect
		{
			SendMessage("ReachedUserLimitForFreeUser");
			Debug.Log("Reached User Limit For Free User.");
			// Notifies listeners before disconnecting, so they can show the reason.
			Disconnect();
		}
		else									//Free Version, User Limit Not Reached: Connect
			SendMessage("ConnectedToServer");
	}
	
	#endregion

	public override void OnReceivedRoomListUpdate()
	{
		Debug.Log("Updating Room Lists...");
		RoomInfo[] newList = PhotonNetwork.GetRoomList();
		availableGames.Clear();
		closedGames.Clear();
		
		foreach(RoomInfo gameInfo in newList)
		{
			object name;
			gameInfo.customProperties.TryGetValue("name", out name);
			object skill;
			gameInfo.customProperties.TryGetValue("skill", out skill);
			
			object dim;
			gameInfo.customProperties.TryGetValue("dim", out dim);
			// Rooms without a name or without integer skill and dim values are skipped.
			if(name == null || !(skill is int) || !(dim is int))
				continue;
			MatchInfo newMatch = new MatchInfo(gameInfo.name, name.ToString(), (int)skill, (int)dim);
			
			// Open rooms are listed as available, with the invited opponent id copied when
			// present; other rooms are marked Playing and go to the closed list.
			if(gameInfo.open)
			{
				object invitedPlayer;
				if(gameInfo.customProperties.ContainsKey("opp_id"))
				{
					gameInfo.customProperties.TryGetValue("opp_id", out invitedPlayer);
					if(invitedPlayer != null)
						newMatch.invitedOpponentId = invitedPlayer.ToString();
				}
				
				availableGames.Add(newMatch);
			}
			else
			{
				newMatch.status = MatchStatus.Playing;
				closedGames.Add(newMatch);
			}
		}
		
		// With 4 available and 9 closed games, there are 6 slots, so the first 6 closed games are
		// sent.
		int closedGameSlots = Mathf.Max(0, MAX_UNAVAILABLE_GAMES_IN_LIST - availableGames.Count);
		int closedGamesToReturn = Mathf.Min(closedGameSlots, closedGames.Count);
		SendMessage("UpdateGameList", availableGames.ToArray());
		SendMessage("UpdateClosedGameList", closedGames.GetRange(0, closedGamesToReturn).ToArray());
	}
	
	//Public Methods
	public void Disconnect()
	{
		Debug.Log("Disconnecting...");
		PhotonNetwork.Disconnect();
	}
	
	/// <summary>
	/// If already in a room, leaves it and stores the match so OnJoinedLobby can join it; otherwise
	/// joins by roomId and clears any pending match.
	/// </summary>
	public void JoinGame(MatchInfo matchInfo, string playerName)
	{
		PhotonNetwork.playerName = playerName;
		
		if(PhotonNetwork.inRoom)
		{
			PhotonNetwork.LeaveRoom();
			Debug.Log("Leaving Room...");
			matchToJoin = matchInfo;
		}
		else
		{
			PhotonNetwork.JoinRoom(matchInfo.roomId);
			Debug.Log("Joinning Room...");
			matchToJoin = null;
		}
	}
	
	#region Game Creation
	public void NewGame(string playerName, int skill, int boardLevel, string opponentId = null)
	{
		// Two players per room: the creator plays black and the joiner plays white.
		RoomOptions newRoomOptions = new RoomOptions() {maxPlayers = 2};
		//Game room properties
		newRoomOptions.customRoomProperties = new ExitGames.Client.Photon.Hashtable();
		// Only the properties named here are visible in the lobby room list, which
		// OnReceivedRoomListUpdate reads, including the invite id.
		newRoomOptions.customRoomPropertiesForLobby = new string[] {"name", "skill", "dim", "opp_id" };
		newRoomOptions.customRoomProperties.Add("name", playerName);
		newRoomOptions.customRoomProperties.Add("skill", skill);
		newRoomOptions.customRoomProperties.Add("dim", boardLevel);
		if(opponentId != null) newRoomOptions.customRoomProperties.Add("opp_id", opponentId);
		
		PhotonNetwork.playerName = playerName;
		
		// While in a room, that room is reused: its properties are replaced and its closed-list
		// entry is swapped for a fresh one at the front.
		if(PhotonNetwork.inRoom)
		{
			PhotonNetwork.room.SetCustomProperties(newRoomOptions.customRoomProperties);
			Debug.Log("Setting Room New Properties...");
			
			SendMessage("GameCreated");
			closedGames.RemoveAt(0);
			InsertRoomToGameList();
		}
		else
		{
			// An empty name lets the Photon server assign a unique room name.
			PhotonNetwork.CreateRoom(string.Empty, newRoomOptions, null);
			Debug.Log("Creating Room...");
		}
	}
	
	public override void OnPhotonCreateRoomFailed(object[] codeAndMsg)
	{
		//codeAndMsg is arrayed as follows: { ErrorCode as int, ErrorMessage as string, gameProperties as Hashtable }
		Debug.LogError("Failed To Create Room.");
		SendMessage("UnableToCreateGame");
	}
	
	/// <summary>
	/// Called only on the client that created the room.
	/// </summary>
	public override void OnCreatedRoom()
	{
		Debug.Log("Room Created Successfuly.");
		SendMessage("GameCreated");
		
		InsertRoomToGameList();
	}
	
	private void InsertRoomToGameList()
	{
		if(!PhotonNetwork.inRoom)
		{
			Debug.LogError("Expected to be inside room.");
			return;
		}
		
		MatchInfo newClosedGame;
		object skill;
		PhotonNetwork.room.customProperties.TryGetValue("skill", out skill);
		object dim;
		PhotonNetwork.room.customProperties.TryGetValue("dim", out dim);
		// The room id is left empty because this entry is only shown in the list; the name is the
		// local creator's.
		newClosedGame = new MatchInfo(string.Empty, PhotonNetwork.playerName, (int)skill, (int)dim);
		closedGames.Insert(0, newClosedGame);
		
		int closedGameSlots = Mathf.Max(1, MAX_UNAVAILABLE_GAMES_IN_LIST - availableGames.Count);	//como estamos inserindo +1 elemento a seguir, o mínimo é 1
		int closedGamesToReturn = Mathf.Min(closedGameSlots, closedGames.Count);
		SendMessage("UpdateClosedGameList", closedGames.GetRange(0, closedGamesToReturn).ToArray());
	}
	
	#endregion
	
	public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
	{
		Debug.LogError("Failed To Join Room.");
		SendMessage("UnableToJoinGame");
	}
	
	public override void OnJoinedRoom()
	{
		// A count of 2 means this client is the joiner, since the creator enters alone. The
		// joiner's own name is stored as white.
		if(PhotonNetwork.room.playerCount == 2)		//It joins a fresh new Room, but not for the first time	(with one player)
		{
			Debug.Log("Joined Room.");
			PlayerInfo.SetPlayerName(PlayerColor.white, CheckIdenticalName(PhotonNetwork.playerName));
			PlayerInfo.SetApplicationUserColor(PlayerColor.white);
		}
	}
	
	public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
	{
		// Closing the room moves it to the closed list for others. On the master, the newcomer is
		// white and the local user is black.
		PhotonNetwork.room.open = false;
		PlayerInfo.SetPlayerName(PlayerColor.white, CheckIdenticalName(newPlayer.name));
		PlayerInfo.SetApplicationUserColor(PlayerColor.black);

		// Sent to All so both clients run StartGame and load the scene.
		GetComponent<PhotonView>().RPC("StartGame", PhotonTargets.All);
	}
	
	/// <summary>
	/// Adds a suffix when a name equals the master's, so "Player" becomes "Player (2)".
	/// </summary>
	private string CheckIdenticalName(string name)
	{
		if(name.Equals(PhotonNetwork.masterClient.name))
			return name + " (2)";
		return name;
	}
	
	[PunRPC]
	private void StartGame()
	{
		Debug.Log("Starting Game...");
		SendMessage("StartingGame");
		
		object dim;
		PhotonNetwork.room.customProperties.TryGetValue("dim", out dim);
		// The board size comes from the room's dim property and must be set before the game scene
		// loads.
		GameDimensions.Set((int)dim);
		
		// The master, who created the room, plays black on every client.
		PlayerInfo.SetPlayerName(PlayerColor.black, PhotonNetwork.masterClient.name);
		Application.LoadLevel(gameLevelName);
	}
	
	//Essa Classe serve apenas em funções aqui no MultiplayerServer: oculta os dados da opponent_id_custom_property
	public class MatchInfo
	{
		public string roomId;
		public string playerName;
		public int skill;
		public int boardLevel;
		public string invitedOpponentId;		//A Class MatchInfo está em MultiplayerServer porque ela esconde o campo, setando ele apenas a partir do RoomInfo.customProperties["opp_id"]
		public MatchStatus status = MatchStatus.Open;
		
		public MatchInfo(string roomId, string playerName , int skill, int boardLevel)
		{
			this.roomId = roomId;
			this.playerName = playerName;
			this.skill = skill;
			this.boardLevel = boardLevel;
		}
	}

	public enum MatchStatus { You0re_Invited1,
							Open,
							Private,
							Playing}
	}
