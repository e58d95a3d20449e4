/*
 * A networked human player: each local move is applied and then relayed to the other clients by a
 * Photon RPC. Moves received from the other side are checked against the legal moves before they
 * are applied. remoteContinuation holds the piece that a remote capture chain must continue with.
 * Turn start and end toggle user control, and TurnEnded is broadcast to all clients.
 */
using UnityEngine;

public class OnlinePlayer : HumanPlayer
{
	private GamePieceMoves remoteContinuation;
	protected override void MovePiece(GameSpaceCoords current, GameSpaceCoords destination)
	{
		base.MovePiece(current, destination);
		GetComponent<PhotonView>().RPC("MoveRemotePiece", PhotonTargets.Others, 
																					current.m, current.n, current.h, 
																					destination.m, destination.n, destination.h);
	}

	[PunRPC]
	private void MoveRemotePiece(int m0, int n0, int h0, int m1, int n1, int h1)
	{
		GameSpaceCoords current = new GameSpaceCoords(m0, n0, h0);
		GameSpaceCoords destination = new GameSpaceCoords(m1, n1, h1);
		if(!IsAllowedRemoteMove(current, destination))
		{
			Debug.LogError("Rejected remote move from " + current + " to " + destination);
			return;
		}

		// The continuation is worked out on a cloned game, whose copied isHitMove gives the same
		// capture handling. It limits the next relayed move to the same piece and is null once the
		// remote turn ends.
		GamePieceMoves next = GetGameLogic().ClonedCopy().MovePiece(current, destination);
		base.MovePiece(current, destination);
		remoteContinuation = next;
		display.SendMessage("ClearMessage");
	}

	private bool IsAllowedRemoteMove(GameSpaceCoords current, GameSpaceCoords destination)
	{
		GameLogic3D game = GetGameLogic();
		// A relayed move is always the other colour's, so it is refused on this player's own turn.
		if(game == null || game.IsFinished() || game.CurrentPlayer().Equals(GetPlayerColor()))
			return false;

		// During a chain only the stored continuation is accepted; otherwise any of the mover's
		// available moves is.
		GamePieceMoves[] moves = remoteContinuation != null ? new GamePieceMoves[] { remoteContinuation } : game.GetAvailableMoves();
		if(moves == null)
			return false;

		foreach(GamePieceMoves pieceMoves in moves)
		{
			if(pieceMoves == null || pieceMoves.gamePiece == null || pieceMoves.optionalMoves == null ||
			   !SameCoords(pieceMoves.gamePiece.Coords(), current))
				continue;

			foreach(GameSpaceCoords option in pieceMoves.optionalMoves)
			{
				if(SameCoords(option, destination))
					return true;
			}
		}
		return false;
	}

	private static bool SameCoords(GameSpaceCoords a, GameSpaceCoords b)
	{
		return a.m == b.m && a.n == b.n && a.h == b.h;
	}

	protected override void OnTurnStarted()
	{
		SendMessage("EnableUserControl");
	}

	protected override void EndTurn()
	{
		SendMessage("DisableUserControl");
		GetComponent<PhotonView>().RPC("TurnEnded", PhotonTargets.All);
	}
}
