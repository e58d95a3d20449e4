/*
 * Base for player controllers. Initialize must set the colour and game before NextTurn runs, and
 * NextTurn starts the DoTurn coroutine only on this colour's turn.
 */
using UnityEngine;
using System.Collections;

public abstract class PlayerControl : MonoBehaviour
{
	private PlayerColor playerColor;
	private GameLogic3D gamelogic;

	public void Initialize(PlayerColor color, GameLogic3D game)
	{
		playerColor = color;
		gamelogic = game;
	}

	protected PlayerColor GetPlayerColor()
	{
		return playerColor;
	}

	protected GameLogic3D GetGameLogic()
	{
		return gamelogic;
	}

	public void NextTurn()
	{
		if(gamelogic.CurrentPlayer().Equals(playerColor))
		{
			Debug.Log(playerColor + " player turn");
			StartCoroutine(DoTurn());
		}
	}

	protected abstract IEnumerator DoTurn();
}
