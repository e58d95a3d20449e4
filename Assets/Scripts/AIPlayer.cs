using UnityEngine;
using System.Collections;

public class AIPlayer : PlayerControl
{
	private struct Score
	{
		public float minMax;
		public float bestCase;
		
		public Score(float minmax, float bestcase)
		{
			minMax = minmax;
			bestCase = bestcase;
		}
		
		public Score(float minmax)
			: this(minmax, minmax)
		{
		}
	}
	
	private const float stupidMoveProbability = 0.5f;			//Taxa de movimentos inicialmente segundo as regras mas aleatórios para AI_Level = 0
	private const float chooseOtherMoveProbability = 0.2f;		//Taxa de troca de Melhor Caminho Geral
	private const float encourageSimplePieceMovement = 0.5f;		//Taxa de Peças Simples que se Movimentam para Trás/Frente
	private const float kingFactor = 1.2f;						//Peso de cada Rei comparado a Peão normal
	private const float advantageBonusPerPiece = 0.02f;			//Incentivo de Superioridade
	private const float kingingBonus = 0.01f;					//Incentivo de Coroanção de Peão
	private const float simplePieceMovementBonus = 0.001f;		//Peso de Peão Andado 1 Casa 
	private const float waitBeforeMove = 1f;					//Espera antes de uma Jogada (segundos)
	private const int criticalNumberOfPieces = 4;				//Quantidade Mínima de Peças
	private const int simpleAverageMoves = 2;					//Estimativa Simples da Quantidade Média de Movimentos de Peão (i.e. sem Ramificação) Possíveis
	private int maxSearchDepth;									//Profundidade Máxima de Busca
	/// <summary>
	/// Index 0 is used while both sides have four or more pieces; index 1 doubles the budget once
	/// the smaller side drops to three or fewer.
	/// </summary>
	private int[] maxStates = new int[] {3500, 7000};			//Estimativa da Quantidade Máxima de States para Computação em 2s (no meu cel)
	
	private GameObject cameraSystem;
	private int kingAverageMoves;			//Estimativa da Quantidade Média de Movimentos de Rei Possíveis
	private int lastEstimatedBranchesCount;
	
	private void Start()
	{
		cameraSystem = GameObject.Find("Camera System");
		// Level 0 still searches one ply, so even a non-random move is evaluated.
		maxSearchDepth = Mathf.Max(GameInfo.AILevel, 1);
		// On a 8x8x3 board: sqrt(64+64+9)=11.7, and 11.7*0.65 rounds to 8.
		kingAverageMoves = Mathf.RoundToInt(Mathf.Sqrt(GameDimensions.M * GameDimensions.M + GameDimensions.N * GameDimensions.N + GameDimensions.H * GameDimensions.H) * 0.65f);		//Distância Ortogonal média de 0 a 3 ||| 0.65f porque a maior diagonal do paralelepípedo não pode ser aproveitada
	}
	
	//Calcula o número Ramificações estimado para o Oponente do Humano (ou AI) na Próxima Jogada
	private int EstimateOpponentBranchesCount(int branchesCount)
	{
		// During a jump chain the side to move does not change, so the last estimate is reused.
		if(GetGameLogic().IsHitMove()) return lastEstimatedBranchesCount;
		
		// The opponent's branch count is scaled by the ratio of its estimated mobility to ours.
		// This divides by zero if this side has no pieces.
		lastEstimatedBranchesCount = Mathf.RoundToInt(branchesCount * 
		(GetPlayerColor().Equals(PlayerColor.black)?
			(float)(GetGameLogic().SimpleWhitePiecesCount() * simpleAverageMoves + GetGameLogic().KingWhitePiecesCount() * kingAverageMoves) / 
				(GetGameLogic().SimpleBlackPiecesCount() * simpleAverageMoves + GetGameLogic().KingBlackPiecesCount() * kingAverageMoves) :
			(float)(GetGameLogic().SimpleBlackPiecesCount() * simpleAverageMoves + GetGameLogic().KingBlackPiecesCount() * kingAverageMoves) /
				(GetGameLogic().SimpleWhitePiecesCount() * simpleAverageMoves + GetGameLogic().KingWhitePiecesCount() * kingAverageMoves)));
		return lastEstimatedBranchesCount;
	}
	
	//Calcula a Profundidade de Busca para Esta Jogada
	/// Conta, recursivamente, o número de docômputos finais (estados ou aglutinação de estados)
	/// Retorna o a primeira iteração em que o count passe o parâmetro numberOfStates
	/// Se o cálculo não passar, retorna a profundidade máxima
	private int SearchDepthForThisTurn(GamePieceMoves[] availableMoves)
	{
		int branchesCount = 0;
		foreach(GamePieceMoves moves in availableMoves) branchesCount += moves.optionalMoves.Length;
		// A forced single move or a depth cap of 1 makes any estimate pointless.
		if(branchesCount == 1 || maxSearchDepth == 1) return 1;				//Apenas uma Ramificação ou Profundidade Máxima = 1: não é necessário cálculos extras
		
		int opponentBranchesCount = EstimateOpponentBranchesCount(branchesCount);
		
		//Estimativa do Número de Peças no Final da 1a Jogada, Proprilo ou Ramificação - Peças Comandadas pela AI ou Pelo HUmano
		int numberOfFinalPiecesInJump = Mathf.Min(GetGameLogic().SimpleWhitePiecesCount() + GetGameLogic().KingWhitePiecesCount(), GetGameLogic().SimpleBlackPiecesCount() + GetGameLogic().KingBlackPiecesCount());
		int[] branchesCycle = new int[] {branchesCount, opponentBranchesCount};
		int estimatedStates = 1;
		int maxStatesThisTurn = maxStates[Mathf.Clamp(criticalNumberOfPieces - numberOfFinalPiecesInJump + 1, 0, 1)];
		// Branch counts alternate between our side and the opponent's. With 20 and 15 branches:
		// 20, then 300, then 4500, which is over 3500, so depth 2 is returned.
		for(int i = 0; i < maxSearchDepth; i++)
		{
			estimatedStates *= branchesCycle[i%2];
			Debug.Log("Estimated States: " + estimatedStates);
			if(estimatedStates > maxStatesThisTurn) return i;
		}
		return maxSearchDepth;
	}
	
	protected override IEnumerator DoTurn()
	{
		cameraSystem.SendMessage("DisableUserControl");
		// This short wait lets the camera lock take effect before the search starts.
		yield return new WaitForSeconds(0.05f);
		
		//Branch and Bound
		GamePieceMoves[] availablePiecesMoves = GetGameLogic().GetAvailableMoves();
		GameSpaceCoords bestPiece = availablePiecesMoves[0].gamePiece.Coords();
		GameSpaceCoords destination = availablePiecesMoves[0].optionalMoves[0];
		
		#region Choose Range, Stupid and Random
        // At level 0, half the moves are a random legal move, with no search at all.
        if(GameInfo.AILevel == 0 && Random.Range(0f, 1f) < stupidMoveProbability)
        {
        	Debug.Log("Choosing Randomly...");
        	int randomPieceIndex = Random.Range(0, availablePiecesMoves.Length);
        	int randomMove = Random.Range(0, availablePiecesMoves[randomPieceIndex].optionalMoves.Length);
        	bestPiece = availablePiecesMoves[randomPieceIndex].gamePiece.Coords();
        	destination = availablePiecesMoves[randomPieceIndex].optionalMoves[randomMove];
        }
        #endregion
        else
        {
			int searchDepth = SearchDepthForThisTurn(availablePiecesMoves);
			Debug.Log("Available Pieces: " + availablePiecesMoves.Length + "; Search Depth: " + searchDepth);
			
			#region Branch and Bound
			int bestBranch = 0;
			int iBranch = 0;
			float bestMinMaxScore = float.MinValue;
			float bestScoreBestCase = float.MinValue;
			// Scores are positive for Black. Multiplying by this sign lets a single "greater is
			// better" test serve both colours.
			float blackOrWhite = (GetGameLogic().CurrentPlayer().Equals(PlayerColor.black)?1f:-1f);
			bool enableMovementBonus = Random.Range(0f, 1f) < encourageSimplePieceMovement;
			
			foreach(GamePieceMoves pieceMoves in availablePiecesMoves)
			{
				float simplePieceBonus = SimplePieceBonus(pieceMoves, enableMovementBonus);
				foreach(GameSpaceCoords currentMove in pieceMoves.optionalMoves)
				{
					Debug.Log("Branch no. " + iBranch);
					Score score = Eval(GetGameLogic().ClonedCopy(), pieceMoves.gamePiece.Coords(), currentMove, 1, searchDepth, iBranch.ToString() + "-->");
					float minMaxScore = (score.minMax + simplePieceBonus) * blackOrWhite;
					float bestCaseScore = (score.bestCase + simplePieceBonus) * blackOrWhite;
					Debug.Log("Branch no. " + iBranch + ": minmax score = " + minMaxScore*blackOrWhite + ", best case score = " + bestCaseScore*blackOrWhite);
					// Ties go first to the better bestCase score, and then, 20% of the time, to
					// the later branch.
					if(minMaxScore > bestMinMaxScore ||
						(minMaxScore == bestMinMaxScore && (bestCaseScore > bestScoreBestCase ||
							(bestCaseScore == bestScoreBestCase && Random.Range(0f, 1f) < chooseOtherMoveProbability))))
					{
						bestBranch = iBranch;
						bestMinMaxScore = minMaxScore;
						bestScoreBestCase = bestCaseScore;
						bestPiece = pieceMoves.gamePiece.Coords();
						destination = currentMove;
					}
					iBranch ++;
					// Yielding after each branch spreads the search over several frames, so the
					// game does not freeze.
					yield return new WaitForSeconds(0.05f);
				}
			}
			Debug.Log("MOVE CHOSEN: Branch no. " + bestBranch + ", minmax score = " + bestMinMaxScore*blackOrWhite + ", best case score = " + bestScoreBestCase*blackOrWhite);
			#endregion
		}
		
		#region Make Move
		Debug.Log(bestPiece + " --> " + destination);
		GetGameLogic().TurnOnHighlight(bestPiece);
		yield return new WaitForSeconds(waitBeforeMove);
		GamePieceMoves moreHitMoves = GetGameLogic().MovePiece(bestPiece, destination);
		// MovePiece returns a further forced jump until the chain ends; the first option is always
		// the one taken.
		while(moreHitMoves != null)
		{
			yield return new WaitForSeconds(waitBeforeMove);
			Debug.Log(moreHitMoves.gamePiece.Coords() + " --> " + moreHitMoves.optionalMoves[0]);
			moreHitMoves = GetGameLogic().MovePiece(moreHitMoves.gamePiece.Coords(), moreHitMoves.optionalMoves[0]);
		}
		GetGameLogic().TurnOffHighlight();
		SendMessage("TurnEnded");
		#endregion
		
		cameraSystem.SendMessage("EnableUserControl");
	}
	
	/// Simula uma Jogada com Extremo Ótimo Max ou Min e Chama Eval novamente
	/// Guarda e Retorna o Melhor Caminho
	/// Condições de parada: fim de jogo ou profundidade máxima
	private Score Eval(PureGameLogic3D clonedGame, GameSpaceCoords pieceCoords, GameSpaceCoords destination, int depth, int stopDepth, string branchHistoryStr)
	{
		MakeTurn(clonedGame, pieceCoords, destination);
		GamePieceMoves[] nextMoves = clonedGame.GetAvailableMoves();
		//Parada
		if(depth >= stopDepth || nextMoves == null)
			return new Score(EvalScore(clonedGame, pieceCoords, destination));
		
		Debug.Log("Depth " + depth + ": " + pieceCoords + " --> " + destination);
		//Forca próximo movimento do mesmo jogador quando outro jogador não tem escolha entre pulos
		if(nextMoves.Length == 1 && nextMoves[0].optionalMoves.Length == 1)
			return new Score(Eval(clonedGame.ClonedCopy(), nextMoves[0].gamePiece.Coords(), nextMoves[0].optionalMoves[0], depth + 1, stopDepth + 1, branchHistoryStr).minMax);
		
		//Go Deep
		int iBranch = 0;		//DEBUG
		float bestMinMaxScore = float.MinValue;
		float worstMinMaxScore = float.MaxValue;
		float curPlayer = (clonedGame.CurrentPlayer().Equals(PlayerColor.black)?1f:-1f);
		Debug.Log(clonedGame.CurrentPlayer());
		foreach(GamePieceMoves pieceMoves in nextMoves)
		{
			foreach(GameSpaceCoords currentMove in pieceMoves.optionalMoves)
			{
				if(depth < stopDepth - 1)
					Debug.Log("Branch no. " + branchHistoryStr + iBranch);
				float moveScore = Eval(clonedGame.ClonedCopy(), pieceMoves.gamePiece.Coords(), currentMove, depth + 1, stopDepth, branchHistoryStr + iBranch + "-->").minMax * curPlayer;
				if(depth < stopDepth - 1)
					Debug.Log("Branch no. " + branchHistoryStr + iBranch + ": score = " + moveScore*curPlayer);
				if(moveScore > bestMinMaxScore) bestMinMaxScore = moveScore;
				if(moveScore < worstMinMaxScore) worstMinMaxScore = moveScore;
				iBranch ++;
			}
		}
		// The best value and the worst value are converted back to Black-positive scale.
		return new Score(bestMinMaxScore * curPlayer, worstMinMaxScore * curPlayer);
	}
	
	private float EvalScore(PureGameLogic3D game, GameSpaceCoords debugPieceCoords, GameSpaceCoords debugDestination)
	{
		float finalScore;
		float nextJumpBonus = 0f;
		if(game.GetResult().Equals(GameResult.blackWin))
			finalScore = float.MaxValue;
		else if(game.GetResult().Equals(GameResult.whiteWin))
			finalScore = float.MinValue;
		else if(game.GetResult().Equals(GameResult.draw))
			finalScore = 0f;
		else
		{
			// When a jump is pending, the side to move is credited with one extra piece.
			nextJumpBonus = (game.IsHitMove()? (game.CurrentPlayer().Equals(PlayerColor.black)?1: -1) : 0);
			float materialScore = game.SimpleBlackPiecesCount() -
				game.SimpleWhitePiecesCount() + 
				(game.KingBlackPiecesCount() - game.KingWhitePiecesCount()) * kingFactor + nextJumpBonus;
			// Material counts tenfold. The advantage bonus grows as pieces come off, so trades are
			// favoured when ahead and avoided when behind.
			finalScore = (materialScore * 10f) + (AdvantageBonus(game, materialScore));
		}
		Debug.Log(debugPieceCoords + " --> " + debugDestination + ": score = " + finalScore + ";  W:s=" + game.SimpleWhitePiecesCount() + " k=" + game.KingWhitePiecesCount() + "  B:s=" + game.SimpleBlackPiecesCount() +
			" k=" + game.KingBlackPiecesCount() + ";  next=" + nextJumpBonus);
		return finalScore;
	}
	private float AdvantageBonus(PureGameLogic3D game, float score)
	{
		return score == 0f? 0f : Mathf.Sign(score) * (game.InitialPiecesCount() - game.PiecesCount()) * advantageBonusPerPiece;
	}
	
	private float SimplePieceBonus(GamePieceMoves pieceMoves, bool enableMovementBonus)
	{
		if(!pieceMoves.gamePiece.IsSimple())
			return 0f;
		
		// Only the first destination's row is checked. For Black, row 0 is the crowning row; for
		// White, it is row M-1.
		int destRow = pieceMoves.optionalMoves[0].m;
		if(this.GetPlayerColor().Equals(PlayerColor.black))
		{
			if(destRow == 0)
				return kingingBonus;
			return enableMovementBonus? (GameDimensions.M - destRow - 1) * simplePieceMovementBonus : 0f;
		}
		else
		{
			if(destRow == GameDimensions.M - 1)
				return -kingingBonus;
			return enableMovementBonus? -destRow * simplePieceMovementBonus : 0f;
		}
	}

	private void MakeTurn(PureGameLogic3D game3d, GameSpaceCoords pieceCoords, GameSpaceCoords destination)
	{
		GamePieceMoves move = game3d.MovePiece(pieceCoords, destination);
		// The full jump chain is played in the simulation, so each branch ends on the other side's
		// turn.
		while(move != null)
			move = game3d.MovePiece(move.gamePiece.Coords(), move.optionalMoves[0]);
	}
}
