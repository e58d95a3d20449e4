/*
 * Starts a match and relays turn ends. Start finds the Display object and picks who moves first.
 * In AI mode White moves first and in two-player mode the color is random; online, only the master
 * client draws the color and sends it by RPC to every peer, itself included. MakeFirstTurn builds
 * the GameLogic3D, attaches the player controls and the mode's GUI, then sends NextTurn. TurnEnded
 * updates the piece counters and either opens the end window or switches players.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
 
public class MainControl : Photon.MonoBehaviour
{
	private GameLogic3D game;
	private GameObject display;
	
	private void Start()
	{
		display = GameObject.Find("Display");
		ChooseFirstPlayer();
	}
	

	private void ChooseFirstPlayer()
	{
		if (GameInfo.gameMode.Equals(GameMode.AI))
		{
			MakeFirstTurn(PlayerColor.white.GetHashCode());
		}
		else if (GameInfo.gameMode.Equals(GameMode.network) && PhotonNetwork.isMasterClient)
		{
			// Other clients skip this branch and wait for the RPC, so both sides start from the
			// same color.
			gameObject.GetComponent<PhotonView>().RPC("MakeFirstTurn", PhotonTargets.All, RandomPlayer());
		}
		else if (GameInfo.gameMode.Equals(GameMode.twoPlayers))
		{
			MakeFirstTurn(RandomPlayer());
		}
	}
	
	
	[PunRPC]
	private void MakeFirstTurn(int firstPlayerCode)
	{
		PlayerColor firstPlayer = TranslateCode(firstPlayerCode);
		game = new GameLogic3D(firstPlayer, gameObject.GetComponent<Board3DRenderer>());
		display.BroadcastMessage("UpdateCounter", new PiecesCountControl.Info
			(game.SimpleWhitePiecesCount(), 0, game.SimpleBlackPiecesCount(), 0));
		// The game must exist before this call, since each player's Initialize receives it.
		InitializePlayersControlAndGUI();
		display.SendMessage("FirstTurn", firstPlayer);
		gameObject.SendMessage("NextTurn", game);
	}
	
	
	private int RandomPlayer()
	{
		// Range(0, 2) on ints returns 0 or 1, so each color starts half the time.
		return (UnityEngine.Random.Range(0, 2) == 0) ? PlayerColor.black.GetHashCode() : PlayerColor.white.GetHashCode();
	}
	
	
	private PlayerColor TranslateCode(int playerCode)
	{
		// Colors travel as their hash codes; an unknown code logs an error and yields empty.
		if (playerCode == PlayerColor.white.GetHashCode()) return PlayerColor.white;
		if (playerCode == PlayerColor.black.GetHashCode()) return PlayerColor.black;
		
		Debug.LogError("Unknown player code.");
		return PlayerColor.empty;
	}
	
	
	private void InitializePlayersControlAndGUI()
	{
		// Indexed by each color's hash code; both slots are filled by the switch before the
		// Initialize calls at the end.
		PlayerControl[] pc = { null, null };
		switch (GameInfo.gameMode)
		{
			case GameMode.twoPlayers:
				pc[PlayerColor.white.GetHashCode()] = gameObject.AddComponent<HumanPlayer>();
				pc[PlayerColor.black.GetHashCode()] = gameObject.AddComponent<HumanPlayer>();
				gameObject.AddComponent<GameSceneGUITwoPlayers>();
				break;
			case GameMode.AI:
				pc[PlayerColor.white.GetHashCode()] = gameObject.AddComponent<HumanPlayer>();
				pc[PlayerColor.black.GetHashCode()] = gameObject.AddComponent<AIPlayer>();
				gameObject.AddComponent<GameSceneGUIAI>();
				break;
			case GameMode.network:
				// Online, each peer puts an OnlinePlayer on its own color and an EmptyPlayer on
				// the remote one: the master plays Black and the other client plays White.
				if (PhotonNetwork.isMasterClient)
				{
					pc[PlayerColor.black.GetHashCode()] = gameObject.AddComponent<OnlinePlayer>();
					pc[PlayerColor.white.GetHashCode()] = gameObject.AddComponent<EmptyPlayer>();
				}
				else
				{	
					pc[PlayerColor.black.GetHashCode()] = gameObject.AddComponent<EmptyPlayer>();
					pc[PlayerColor.white.GetHashCode()] = gameObject.AddComponent<OnlinePlayer>();
				}
				gameObject.AddComponent<GameSceneGUINetwork>();
				break;
			default:
				Debug.LogError("Unknown game mode");
				break;
		}
		
		pc[PlayerColor.white.GetHashCode()].Initialize(PlayerColor.white, game);
		pc[PlayerColor.black.GetHashCode()].Initialize(PlayerColor.black, game);
	}
	
	
	[PunRPC]
	public void TurnEnded()
	{
		display.BroadcastMessage("UpdateCounter", new PiecesCountControl.Info(game.SimpleWhitePiecesCount(),
		game.KingWhitePiecesCount(), game.SimpleBlackPiecesCount(), game.KingBlackPiecesCount()));
		// Counters are updated first, so the final counts show when the game-over window opens.
		if (game.IsFinished())
		{
			Debug.Log("Game ended: " + game.GetResult());
			gameObject.SendMessage("PopUpGameEndWindow", new KeyValuePair<GameResult, int>(game.GetResult(), game.RoundsCount));
		}
		else
		{
			display.SendMessage("SwitchPlayers");
			gameObject.SendMessage("NextTurn");
		}
	}
}
