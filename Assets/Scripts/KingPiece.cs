using System;
using UnityEngine;

/// <summary>
/// A king moves any number of steps along the eight space diagonals (±1 on all three axes) and can
/// jump one opponent piece at any distance.
/// </summary>
public class KingPiece : GamePiece
{
    /// <summary>
    /// Static and written by every constructor: the smallest board dimension, which is the longest
    /// possible diagonal run on the board.
    /// </summary>
    private static int maxDistance;

    public KingPiece (PlayerColor color, int m, int n, int h) : base(color, m, n, h)
    {
        maxDistance = Mathf.Min(GameDimensions.M, Mathf.Min(GameDimensions.N, GameDimensions.H));
    }

    public override GamePiece ClonedCopy()
    {
        return new KingPiece(GetColor(), coords.m, coords.n, coords.h);
    }

    //returns an array of all coordinates corresponding to available non-hitting moves
    public override GameSpaceCoords[] GetNormalMoves(Board3D boardState)
    {
        //use a dynamic array to store the moves since the exact count is unknown
        TArrayList<GameSpaceCoords> normalMoves = new TArrayList<GameSpaceCoords>(); 

        //go in all directions as long as there are no pieces or out of board
        // {x = ±1, y = ±1, z = ±1} represent all eight diagonal directions
        for (int x = -1; x <= 1; x = x + 2)
        {
            for (int y = -1; y <= 1; y = y + 2)
            {
                for (int z = -1; z <= 1; z = z + 2) 
                {
                    //skip the current position, i.e. start with 1
                    for (int distance = 1; distance < maxDistance; distance++)
                    {
                        int newM = coords.m + x * distance;
                        int newN =  coords.n + y * distance;
                        int newH = coords.h + z * distance;

                        //check if out of board
                        if (newM < 0 || newM >= GameDimensions.M || newN < 0 || newN >= GameDimensions.N || newH < 0 || newH >= GameDimensions.H)
                        {
                            //if we are out of the board we know there are no more pieces to fetch
                            break;
                        }
                        PlayerColor space = boardState.Get(newM, newN, newH);

                        //check if space empty
                        if (space.Equals(PlayerColor.empty))
                        {
                            normalMoves.Add(new GameSpaceCoords(newM, newN, newH));
                        }
                        else
                        {
                            //if we found a piece in a given direction, then just break and try a new one
                            break;
                        }   
                    }
                }
            }
        }

        // Callers receive null rather than an empty array when there are no moves.
        if(normalMoves.Length()==0)
        {
            return null;
        }
        
        //return an array of the dynamic array
        return normalMoves.ToArray();
    }

    //returns an array of all coordinates corresponding to available hitting moves
    public override GameSpaceCoords[] GetHitMoves(Board3D boardState)
    {
        //use a dynamic array to store the moves since the exact count is unknown
        TArrayList<GameSpaceCoords> hitMoves = new TArrayList<GameSpaceCoords>(); 

        //go in all directions as long as there are no pieces or out of board
        // {x = ±1, y = ±1, z = ±1} represent all eight diagonal directions
        for (int x = -1; x <= 1; x = x + 2)
        {
            for (int y = -1; y <= 1; y = y + 2)
            {
                for (int z = -1; z <= 1; z = z + 2) 
                {
                    //skip the current position, i.e. start with 1
                    for (int distance = 1; distance < maxDistance-1; distance++)
                    {
                        int moveM = coords.m + x * distance;
                        int moveN = coords.n + y * distance;
                        int moveH = coords.h + z * distance;

                        int landingM = coords.m + x*(distance+1);
                        int landingN = coords.n + y*(distance+1);
                        int landingH = coords.h + z*(distance+1);

                        //check if the landing space is out of board
                        if ( landingN < 0 || landingN >= GameDimensions.N || landingH < 0 || landingH >= GameDimensions.H || landingM < 0 || landingM >= GameDimensions.M)
                        {
                            //if we are out of the board we know there are no more pieces to fetch in that direction
                            break;
                        }
                        PlayerColor pieceColor = boardState.Get(moveM, moveN, moveH);
                        PlayerColor landingColor = boardState.Get(landingM, landingN, landingH);

                        //check if space is the opponents and the one following is empty
                        if (pieceColor.Equals(opponentColor) && landingColor.Equals(PlayerColor.empty))
                        {
                            // The king always lands directly behind the captured piece, never
                            // farther along.
                            hitMoves.Add(new GameSpaceCoords(landingM, landingN, landingH));
                            //only one hit is saved in a given direction
                            break;
                        }
                        else if(!pieceColor.Equals(PlayerColor.empty))
                        {
                            //if we found a blocking piece in a given direction, then just break and try a new one
                            break;
                        }
                    }
                }
            }
        }

        //no moves available
        if(hitMoves.Length()==0)
        {
            return null;
        }
        
        //return an array of the dynamic array
        return hitMoves.ToArray();
    }

    public override bool IsSimple()
    {
        return false;
    }
}
