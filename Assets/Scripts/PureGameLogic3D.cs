/*
 * A rules engine for checkers on a 3D grid, with no rendering of its own. The colour constructor
 * places the pieces and computes the first player's moves. Each MovePiece applies a move, removes
 * any captured piece and promotes at either end layer. It then returns the continuation of a
 * capture chain, or ends the turn, which switches player, recomputes moves and decides a win or a
 * draw. Captures are mandatory, and the three display hooks do nothing here but are called at each
 * board change.
 */
using System;
using System.Collections;
using UnityEngine;


public class PureGameLogic3D
{
	/// <summary>
	/// Counted in rounds; the checks below compare in single turns, against 2 × 5 = 10.
	/// </summary>
	public const int numberOfStaticRoundsForDraw = 5;
	/// <summary>
	/// Indexed [m][n][h]; m is the axis along which each side starts and is promoted.
	/// </summary>
	protected GamePiece[][][] board3d = new GamePiece[GameDimensions.M][][];

	/// <summary>
	/// Counts consecutive non-capturing king moves; a capture or a simple-piece move resets it to
	/// 0.
	/// </summary>
	private int staticTurnsCount = 0;
	private int turnsCount = 0;
	private int initialPiecesCount;

	private PlayerColor currentPlayer;
	/// <summary>
	/// Both are indexed by (int)PlayerColor. Each list also holds the kings, so a simple count is
	/// the list size minus the king count.
	/// </summary>
	private ArrayList[] playersPieces = new ArrayList[] {new ArrayList(), new ArrayList()};
	private int[] kingPiecesCount = new int[2] {0, 0};
	private GameResult gameResult = GameResult.notFinished;

	// Available Moves
	private GamePieceMoves[] playerAvailableMoves;
	private GamePiece[] playerUnmovablePieces;
	private bool isHitMove = false;

	public PureGameLogic3D(PlayerColor firstPlayer)
	{
		currentPlayer = firstPlayer;
		Allocate3DSpace();
		BuildInitialBoardState();
		CalculateAvailableMoves();
	}

	/// <summary>
	/// Allocates an empty board only, for ClonedCopy to fill.
	/// </summary>
	public PureGameLogic3D()
	{
		Allocate3DSpace();
	}

	public int RoundsCount
	{
		get
		{
			return turnsCount / 2;
		}
	}

	/// <summary>
	/// The piece lists are rebuilt by scanning the copied board, so they hold the cloned pieces and
	/// not the originals.
	/// </summary>
	public PureGameLogic3D ClonedCopy()
	{
		PureGameLogic3D gameLogicCopy = new PureGameLogic3D();
		for(int m = 0; m < GameDimensions.M; m++)
		{
			for(int n = 0; n < GameDimensions.N; n++)
			{
				for(int h = 0; h < GameDimensions.H; h++)
				{
					if(board3d[m][n][h] != null)
					{
						GamePiece gamePieceCopy = board3d[m][n][h].ClonedCopy();
						gameLogicCopy.board3d[m][n][h] = gamePieceCopy;
						
						int colorIndex = (int)gamePieceCopy.GetColor();
						gameLogicCopy.playersPieces[colorIndex].Add(gamePieceCopy);
					}
				}
			}
		}	

		gameLogicCopy.kingPiecesCount[0] = kingPiecesCount[0];
		gameLogicCopy.kingPiecesCount[1] = kingPiecesCount[1];
		gameLogicCopy.initialPiecesCount = initialPiecesCount;
		gameLogicCopy.staticTurnsCount = staticTurnsCount;
		gameLogicCopy.gameResult = gameResult;
		gameLogicCopy.currentPlayer = currentPlayer;
		gameLogicCopy.isHitMove = isHitMove;
		return gameLogicCopy;
	}

	/// <summary>
	/// Example: after 7 static turns, 10 - 7 = 3 remain.
	/// </summary>
	public int GetNumberOfStaticTurnsLeft()
	{
		return (numberOfStaticRoundsForDraw * 2) - staticTurnsCount;
	}

	public int SimpleWhitePiecesCount()
	{
		return playersPieces[(int)PlayerColor.white].Count - kingPiecesCount[(int)PlayerColor.white];
	}

	public int SimpleBlackPiecesCount()
	{
		return playersPieces[(int)PlayerColor.black].Count - kingPiecesCount[(int)PlayerColor.black];
	}

	public int KingWhitePiecesCount()
	{
		return kingPiecesCount[(int)PlayerColor.white];
	}

	public int KingBlackPiecesCount()
	{
		return kingPiecesCount[(int)PlayerColor.black];
	}

	public int PiecesCount()
	{
		return playersPieces[0].Count + playersPieces[1].Count;
	}

	public int InitialPiecesCount()
	{
		return initialPiecesCount;
	}

	public PlayerColor CurrentPlayer()
	{
		return currentPlayer;
	}

	public bool IsFinished()
	{
		return !gameResult.Equals(GameResult.notFinished);
	}

	public GameResult GetResult()
	{
		return gameResult;
	}

	// Actual valid moves
	public GamePieceMoves[] GetAvailableMoves()
	{
		return playerAvailableMoves;
	}

	public GamePiece[] GetUnmovablePieces()
	{
		return playerUnmovablePieces;
	}

	public bool IsHitMove()
	{
		return isHitMove;
	}

	/// <summary>
	/// Capture moves are collected first, and normal moves only if no piece can capture, which
	/// makes captures mandatory.
	/// </summary>
	protected GamePieceMoves[] CalculateAvailableMoves()
	{
		playerAvailableMoves = null;
		playerUnmovablePieces = null;
		TArrayList<GamePieceMoves> availableMoves = new TArrayList<GamePieceMoves>();
		TArrayList<GamePiece> unmovablePieces = new TArrayList<GamePiece>();
		Board3D board = new Board3D(board3d);

		foreach(GamePiece gamePiece in playersPieces[(int)currentPlayer])
		{	
			GameSpaceCoords[] hitDestinations = gamePiece.GetHitMoves(board);
			if(hitDestinations != null)
			{
				availableMoves.Add(new GamePieceMoves(gamePiece, hitDestinations));
			}
			else
				unmovablePieces.Add(gamePiece);
		}

		if(availableMoves.Length() == 0)// If no hit moves
		{
			isHitMove = false;
			// Pieces listed as unable to capture are checked again against normal moves.
			unmovablePieces.Clear();
			foreach(GamePiece gamePiece in playersPieces[(int)currentPlayer])
			{	
				GameSpaceCoords[] moveDestinations = gamePiece.GetNormalMoves(board);
				if(moveDestinations != null)
				{
					availableMoves.Add(new GamePieceMoves(gamePiece, moveDestinations));
				}
				else
					unmovablePieces.Add(gamePiece);
			}			
		}
		else
			isHitMove = true;
		
		// If a list is empty its field stays null, so a null return means the player cannot move.
		if(availableMoves.Length() > 0)
			playerAvailableMoves = availableMoves.ToArray();

		if(unmovablePieces.Length() > 0)
			playerUnmovablePieces = unmovablePieces.ToArray();

		return playerAvailableMoves;
	}

	public GamePieceMoves MovePiece(GameSpaceCoords current, GameSpaceCoords destination)
	{	
		GamePiece piece = board3d[current.m][current.n][current.h];
		if(piece == null)
		{
			Debug.LogError("No game piece in: " + current);
		}

		turnsCount++;

		// A capture or a simple-piece move resets the static count; only a non-capturing king move
		// increments it.
		if(isHitMove) // if capture move
		{
			staticTurnsCount = 0;

			// The captured piece's king count and list entry are updated so the Simple and King
			// counts stay consistent.
			GamePiece opponentPiece = FindOpponentPiece(current, destination);
			if(opponentPiece == null) { Debug.LogError("No opponent piece between " + current + " and " + destination); }
			board3d[opponentPiece.mCoord()][opponentPiece.nCoord()][opponentPiece.hCoord()] = null;

			if(!opponentPiece.IsSimple())
			{
				kingPiecesCount[(int)opponentPiece.GetColor()]--;
			}

			playersPieces[(int)opponentPiece.GetColor()].Remove(opponentPiece);
			RemoveFromDisplayIfNeeded(opponentPiece);
		}
		else if(piece.IsSimple()) // if simple move
		{
			staticTurnsCount = 0;	
		}
		else
		{
			staticTurnsCount++;
		}

		board3d[current.m][current.n][current.h] = null;
		board3d[destination.m][destination.n][destination.h] = piece;
		piece.SetCoords(destination);
		RefreshInDisplayIfNeeded(piece);

		// Reaching layer 0 or M-1 promotes the piece and ends the turn, even if it could capture
		// again.
		if(piece.IsSimple()) // if upgrade
		{
			if(piece.mCoord() == 0 || piece.mCoord() == GameDimensions.M - 1)
			{
				UpgradeGamePiece(piece);
				EndTurn();
				return null; // Exit method
			}
		}

		// Continues With current player
		GamePieceMoves nextMoves = CheckContinuesMoves(piece);
		
		if(nextMoves == null)
		{
			EndTurn();
		}
		
		return nextMoves;	
	}

	private GamePiece FindOpponentPiece(GameSpaceCoords orig, GameSpaceCoords dest)
	{
		// The captured cell is one step back from the destination along each axis; for example,
		// (2,3,3) to (4,5,5) gives (3,4,4).
		int m = dest.m > orig.m ? dest.m - 1 : dest.m + 1;
		int n = dest.n > orig.n ? dest.n - 1 : dest.n + 1;
		int h = dest.h > orig.h ? dest.h - 1 : dest.h + 1;

		return board3d[m][n][h];
	}

	private void UpgradeGamePiece(GamePiece gamePiece)
	{
		// The simple piece is replaced by a new KingPiece object, so references to the old piece
		// no longer point at a board piece.
		GamePiece king = new KingPiece(currentPlayer, gamePiece.mCoord(), gamePiece.nCoord(), gamePiece.hCoord());
		board3d[gamePiece.mCoord()][gamePiece.nCoord()][gamePiece.hCoord()] = king;
		playersPieces[(int)currentPlayer].Remove(gamePiece);
		playersPieces[(int)currentPlayer].Add(king);
		kingPiecesCount[(int)currentPlayer]++;

		RemoveFromDisplayIfNeeded(gamePiece);
		DrawInDisplayIfNeeded(king);
	}

	private GamePieceMoves CheckContinuesMoves(GamePiece gamePiece)
	{
		GameSpaceCoords[] continuesMoves = gamePiece.GetHitMoves(new Board3D(board3d));
		// A piece that moved without capturing never continues, even if it could now capture.
		if(!isHitMove || continuesMoves == null)
		{
			return null;
		}
		else
		{
			return new GamePieceMoves(gamePiece, continuesMoves);
		}
	}
	
	private void EndTurn()
	{
		currentPlayer = (currentPlayer.Equals(PlayerColor.black) ? 
										 PlayerColor.white : PlayerColor.black);
		// The player to move loses when they have no piece that can move.
		if(CalculateAvailableMoves() == null) // If player has no pieces or no moves
		{
			gameResult = currentPlayer.Equals(PlayerColor.black) ? 
											GameResult.whiteWin : GameResult.blackWin;
		}
		else if(staticTurnsCount == numberOfStaticRoundsForDraw * 2 ||
			      (staticTurnsCount == numberOfStaticRoundsForDraw * 2 - 1 && 
			       !isHitMove && 
			       playersPieces[(int)currentPlayer].Count == kingPiecesCount[(int)currentPlayer]))
		{	
			gameResult = GameResult.draw;
			playerAvailableMoves = null; // To prevent from starting next turn
		}
	}
	
	protected void BuildInitialBoardState()
	{
		// M must be even and at least 4 so the two sides fill equal halves with a gap between
		// them.
		if(GameDimensions.M % 2 != 0 ||
			 GameDimensions.M < 4 ||
			 GameDimensions.N < 3 || 
			 GameDimensions.H < 3)
			throw new InvalidOperationException("Invalid Game Dimensions");

		// Example: M = 8 gives depth 3, so white fills m 0–2, black fills m 5–7, and layers 3 and
		// 4 start empty.
		int pieceDepth = (GameDimensions.M - 2) / 2;
		for(int m = 0; m < pieceDepth; m++)
		{
			// n starts at m % 2 and h at (m+1) % 2, stepping by 2. This gives a checkered pattern
			// that alternates between layers; for m = 0, n is even and h is odd.
			for(int n = m % 2; n < GameDimensions.N; n += 2)
			{
				for(int h = (m + 1) % 2; h < GameDimensions.H; h += 2)
				{
					board3d[m][n][h] = new SimplePiece(PlayerColor.white, m, n, h);
					playersPieces[(int)PlayerColor.white].Add(board3d[m][n][h]);
				}
			}
		}

		for(int m = GameDimensions.M - pieceDepth; m < GameDimensions.M; m++)
		{
			for(int n = m % 2; n < GameDimensions.N; n += 2)
			{
				for(int h = (m + 1) % 2; h < GameDimensions.H; h += 2)
				{
					board3d[m][n][h] = new SimplePiece(PlayerColor.black, m, n, h);
					playersPieces[(int)PlayerColor.black].Add(board3d[m][n][h]);
				}
			}
		}
		initialPiecesCount = PiecesCount();
	}

	private void Allocate3DSpace()
	{
		for(int m = 0; m < GameDimensions.M; m++)
		{
			board3d[m] = new GamePiece[GameDimensions.N][];
			for(int n = 0; n < GameDimensions.N; n++)
			{
				board3d[m][n] = new GamePiece[GameDimensions.H];
			}
		}
	}

	// Template Methods
	protected virtual void DrawInDisplayIfNeeded(GamePiece gamePiece)
	{
	}

	protected virtual void RefreshInDisplayIfNeeded(GamePiece gamePiece)
	{
	}
		
	protected virtual void RemoveFromDisplayIfNeeded(GamePiece gamePiece)
	{	
	}
}
