/*
 * Turns mouse clicks into moves for a local player on the 3D board. DoTurn reads the available
 * moves and unmovable pieces from the game logic, shows a capture or draw notice, and opens the
 * turn. OnGUI then alternates between PickUpGamePiece, which ray-casts to select a movable piece
 * and highlight its target cells, and FindDestinationCell, which ray-casts against those
 * highlighted cell colliders and makes the move. After a capture that can continue, the same piece
 * stays selected, and the turn ends only when MovePiece leaves no further moves. The end of the
 * turn is flagged and then reported from FixedUpdate, and MovePiece, OnTurnStarted and EndTurn are
 * virtual hooks that subclasses override.
 */
using UnityEngine;
using System.Collections;

public class HumanPlayer : PlayerControl
{
	private Board3DRenderer boardRenderer;
	private string hittingMessage = "You can capture an opponent game piece in this turn!";
	private string contHitMessage = "You can capture another game piece!";
	private string lastTurnBeforeDrawMessage = "Note: Last turn before announcing a draw.\n" +
																					"You must move an ordinary game piece to avoid a draw.";
	/// <summary>
	/// Indexed by turnsLeftIndex in DisplayDrawWarningIfNeeded: 0 means the last turn and 1 means
	/// two turns before.
	/// </summary>
	private string[] drawMessagesTurn = { "Note: Last turn before announcing a draw.",
																				"Note: 2 turns before announcing a draw."};
	private string drawMessageMoveCapture = " A player must move an ordinary\ngame piece, or capture an opponent game piece to avoid a draw.";
	private string drawMessageCapture = "\nA player must capture an opponent game piece to avoid a draw.";

	protected GameObject display;

	/// <summary>
	/// availableMoves and unmovablePieces are snapshots taken in DoTurn. currentPieceMoves is the
	/// selected piece, or null when none is selected. currentMovesColliders comes from
	/// HighlightCells, in the same order as currentPieceMoves.optionalMoves.
	/// </summary>
	private GamePieceMoves[] availableMoves;
	private GamePiece[] unmovablePieces;
	private GamePieceMoves currentPieceMoves;
	private Collider[] currentMovesColliders;
	private Collider boardCollider;

	/// <summary>
	/// Set after a capture that can continue; while it is true the piece cannot be deselected and
	/// clicks off its cells are ignored.
	/// </summary>
	private bool isContinuesHitMove = false;
	private bool isPlayerTurn = false;
	private bool turnEnded = false;

	private void Awake()
	{
		boardRenderer = GetComponent<Board3DRenderer>();
		boardCollider = GetComponent<Collider>();
		display = GameObject.Find("Display");
	}


	public void EnableUserControl()
	{
		this.enabled = true;
	}

	public void DisableUserControl()
	{
		this.enabled = false;
	}


	protected override IEnumerator DoTurn()
	{
		GameLogic3D game = GetGameLogic();
		availableMoves = game.GetAvailableMoves();
		unmovablePieces = game.GetUnmovablePieces();

		if(game.IsHitMove())
		{
			display.SendMessage("PrintMessage", hittingMessage);
		}
		else
		{
			DisplayDrawWarningIfNeeded();
		}

		
		Debug.Log("Available Pieces: " + availableMoves.Length);
		
		// Resetting selection here makes every turn start in the piece-picking branch of OnGUI.
		isContinuesHitMove = false;
		currentPieceMoves = null;
		isPlayerTurn = true;
		OnTurnStarted();
		yield return new WaitForEndOfFrame();
	}

	private void DisplayDrawWarningIfNeeded()
	{
		// turnsLeft counts down from 10 static turns, so warnings appear only at 5 or fewer.
		int turnsLeft = GetGameLogic().GetNumberOfStaticTurnsLeft();
		if(turnsLeft > 5)
			return;

		if(turnsLeft == 1)
		{
			display.SendMessage("PrintMessage", lastTurnBeforeDrawMessage);
		}
		else
		{
			// A simple-piece move resets the static count, so with any simple pieces left the
			// warning at 5 turns is skipped.
			int playerSimpleCount = (GetGameLogic().CurrentPlayer().Equals(PlayerColor.white) ? 
																GetGameLogic().SimpleWhitePiecesCount() : 
																GetGameLogic().SimpleBlackPiecesCount());
	
			if(turnsLeft == 5 && playerSimpleCount > 0)
				return;
			
			// Example: turnsLeft 2 with simple pieces gives (0+1)/2 = 0, "last turn"; turnsLeft 3
			// with none gives 1/2 = 0; turnsLeft 4 with none gives 2/2 = 1, "2 turns".
			int turnsLeftIndex = (turnsLeft - 2 + (playerSimpleCount > 0 ? 1 : 0)) / 2;
			// Sums the simple pieces of both colours to choose between the move-or-capture wording
			// and the capture-only wording.
			int opponentSimpleCount = GetGameLogic().SimpleWhitePiecesCount() + GetGameLogic().SimpleBlackPiecesCount();
			string message = drawMessagesTurn[turnsLeftIndex] + (opponentSimpleCount > 0 ? 
																													 drawMessageMoveCapture : drawMessageCapture);

			display.SendMessage("PrintMessage", message);
		}
	}

	protected virtual void OnTurnStarted()
	{
	}

	private void OnGUI()
	{
  	Event currentEvent = Event.current;

		// Only single mouse-down clicks count; double clicks and the middle button (2) are
		// ignored.
		if(!isPlayerTurn || currentEvent.type != EventType.mouseDown ||
			 currentEvent.clickCount > 1 || currentEvent.button == 2)
			return;
				
		if(currentPieceMoves == null && !isContinuesHitMove)
		{
			PickUpGamePiece();
		}
		else
		{	
			FindDestinationCell();
		}
	}

	private void PickUpGamePiece()
	{
		float minHitDist = float.MaxValue;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		
		// When colliders overlap along the ray, the piece nearest the camera wins.
		foreach(GamePieceMoves pieceMoves in availableMoves)
		{
			Collider c = pieceMoves.gamePiece.GetDisplayedObject().GetComponent<Collider>();
		
			if(c.Raycast(ray, out hit, 100) && hit.distance < minHitDist)
			{
				minHitDist = hit.distance;
				currentPieceMoves = pieceMoves;
			}
		}

		// If no movable piece was hit but an unmovable one was, the selection is cleared, so
		// nothing is highlighted.
		if(minHitDist == float.MaxValue && unmovablePieces != null)
		{
			foreach(GamePiece gamePiece in unmovablePieces)
			{
				Collider c = gamePiece.GetDisplayedObject().GetComponent<Collider>();
			
				if(c.Raycast(ray, out hit, 100) && hit.distance < minHitDist)
				{
					currentPieceMoves = null;
					break;	
				}
			}
		}

		if(currentPieceMoves != null)
		{
			currentPieceMoves.gamePiece.GetDisplayedObject().SendMessage("TurnOn");
			// The returned colliders line up index by index with optionalMoves, which
			// FindDestinationCell relies on.
			currentMovesColliders = boardRenderer.HighlightCells(currentPieceMoves.optionalMoves);		
		}
	}

	private void FindDestinationCell()
	{
		float minHitDist = float.MaxValue;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		
		// A click that misses the board deselects the piece, but not during a continued capture.
		if(!isContinuesHitMove && !boardCollider.Raycast(ray, out hit, 100))
		{
			currentPieceMoves.gamePiece.GetDisplayedObject().SendMessage("TurnOff");
			currentPieceMoves = null;
			boardRenderer.TurnOffHighlightedCells();
			return; // Out of the board, just return to PickUpGamePiece
		}
	
		// m = -1 marks that no highlighted cell was hit. gmIndex maps each collider to its
		// matching optionalMoves entry.
		GameSpaceCoords destination = new GameSpaceCoords(-1, 0, 0);
		int gmIndex = 0;
		foreach(Collider c in currentMovesColliders)
		{
			if(c.Raycast(ray, out hit, 100) && hit.distance < minHitDist)
			{
				minHitDist = hit.distance;
				destination = currentPieceMoves.optionalMoves[gmIndex];
			}
			gmIndex++;
		}

		if(destination.m == -1 && isContinuesHitMove)
			return;
			
		currentPieceMoves.gamePiece.GetDisplayedObject().SendMessage("TurnOff");
		boardRenderer.TurnOffHighlightedCells();

		// A click on the board but off the highlighted cells tries to select another piece with
		// the same click.
		if(destination.m == -1)
		{	
			PickUpGamePiece();
			return;
		}

		// The game logic's reply replaces currentPieceMoves: it is null when the turn is over, or
		// the same piece's further captures.
		MovePiece(currentPieceMoves.gamePiece.Coords(), destination);

		// Check if continue with current player
		if(currentPieceMoves == null)
		{	
			isPlayerTurn = false;
			display.SendMessage("ClearMessage");
			EndTurn();
			return;
		}
		
		// Prepare for continues move
		isContinuesHitMove = true;
		currentPieceMoves.gamePiece.GetDisplayedObject().SendMessage("TurnOn");
		currentMovesColliders = boardRenderer.HighlightCells(currentPieceMoves.optionalMoves);
		display.SendMessage("PrintMessage", contHitMessage);
		// Counters are refreshed after each capture of a chain, since the turn has not ended yet.
		display.BroadcastMessage("UpdateCounter", new PiecesCountControl.Info(GetGameLogic().SimpleWhitePiecesCount(), GetGameLogic().KingWhitePiecesCount(),
																						GetGameLogic().SimpleBlackPiecesCount(), GetGameLogic().KingBlackPiecesCount()));
	}

	protected virtual void EndTurn()
	{
		// Only sets a flag; FixedUpdate sends TurnEnded on the next physics step, outside the GUI
		// event handling.
		turnEnded = true;
	}

	private void FixedUpdate()
	{
		if(turnEnded)
		{
			SendMessage("TurnEnded");
			turnEnded = false;
		}
	}

	// Template Methods
	protected virtual void MovePiece(GameSpaceCoords current, GameSpaceCoords destination)
	{
		currentPieceMoves = GetGameLogic().MovePiece(current, destination);
	}
}
