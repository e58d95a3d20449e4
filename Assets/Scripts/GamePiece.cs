using System;
using UnityEngine;

/// <summary>
/// A piece in model coordinates (m, n, h); the displayed GameObject is optional and is only ever
/// set once.
/// </summary>
public abstract class GamePiece
{
    //the colour of the piece
    private PlayerColor playerColor;

    //the colour of its opponent obtained for efficiency
    protected PlayerColor opponentColor;

    //the coordinates of the given piece on the game board
    protected GameSpaceCoords coords;

    //the displayed object for the piece
    private GameObject displayedObject;

    protected GamePiece(PlayerColor color, int m, int n, int h)
    {
        playerColor = color;
        // Computed once in the constructor, so later code can compare against it without
        // recomputing.
        coords = new GameSpaceCoords(m, n, h);

        //set the opponent player
        opponentColor = playerColor.Equals(PlayerColor.black) ? PlayerColor.white : PlayerColor.black;
    }

    //create a clone of this piece
    public abstract GamePiece ClonedCopy();

    //return an array of all available normal(not-hitting) coordinates
    public abstract GameSpaceCoords[] GetNormalMoves(Board3D boardState);

    //return an array of all available hitting coordinates
    public abstract GameSpaceCoords[] GetHitMoves(Board3D boardState);

    public abstract bool IsSimple();

    public PlayerColor GetColor()
    {
        return playerColor;
    }

    public GameSpaceCoords Coords()
    {
        return coords;
    }

    public int mCoord()
    {
        return coords.m;
    }

    public int nCoord()
    {
        return coords.n;
    }

    public int hCoord()
    {
        return coords.h;
    }

    /// <summary>
    /// Only the model coordinates change; the displayed object is not moved here.
    /// </summary>
    public void SetCoords(GameSpaceCoords newCoords)
    {
        coords = newCoords;
    }

    public void AssignDisplayedObject(GameObject gameObject) 
    {
        if (displayedObject != null)
        {
            Debug.LogError("Trying to assign more than one GameObject to a GamePiece");
            return;
        }
        displayedObject = gameObject;
    }

    public GameObject GetDisplayedObject()
    {
        return displayedObject;
    }

    public void DestroyDisplayedObject()
    {
        // Destroys the GameObject but keeps the reference to it, so a later AssignDisplayedObject
        // is still rejected.
        UnityEngine.Object.Destroy(displayedObject);
    }
}
