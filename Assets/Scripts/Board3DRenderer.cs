/*
 * Builds and maintains the 3D board view. Awake scales the board box to the game dimensions, tiles
 * the face and grid textures per cell, and adds translucent planes between layers. During play,
 * Draw instantiates a piece object and links it into the GamePiece, and Refresh and Remove move or
 * destroy that linked object. HighlightCells and TurnOffHighlightedCells create and clear
 * clickable cell markers. Every game coordinate passes through ToDisplayCoords, which centres the
 * board on zero.
 */
using UnityEngine;

public class Board3DRenderer : MonoBehaviour {

    private const float cellSize = 0.25f;
    /// <summary>
    /// Offsets that centre cell indexes on zero: M = 8 gives m0 = −3.5, so cells 0..7 map to
    /// −3.5..3.5. They read GameDimensions once, when the component is created.
    /// </summary>
    private float m0 = -0.5f * (GameDimensions.M - 1);
    private float n0 = -0.5f * (GameDimensions.N - 1);
    private float h0 = -0.5f * (GameDimensions.H - 1);

    public GameObject simplePiece;
    public GameObject upgradedPiece;
    public GameObject transparentPlane;
    public GameObject highlightedCell;
    public float gapFromFloor;
    /// <summary>
    /// Layer spacing factor, applied alike to the board height, the layer positions and the piece
    /// offset.
    /// </summary>
    public float vericalStretch = 1.2f;

    private float scaleFactor = 0.1f;
    private float gamePieceOffsetY;
    private GameObject[] highlightedCells;

    private Vector3 ToDisplayCoords(GameSpaceCoords coords, float delY) {
        // Game m maps to x, n to z and h to the vertical y axis. Only y is stretched, and delY
        // then lowers pieces and markers within their cell.
        return new Vector3(coords.m + m0, (coords.h + h0) * vericalStretch + delY, coords.n + n0);
    }

    void Awake() {
        AdjustBoard();
        AdjustGrid();
        CreateMiddlePlanes();
    }

    public void Draw(GamePiece gamePiece) {
        Vector3 displayCoords = ToDisplayCoords(gamePiece.Coords(), gamePieceOffsetY);
        GameObject draw = gamePiece.IsSimple() ? simplePiece : upgradedPiece;
        GameObject displayed = (GameObject) Instantiate(draw, displayCoords, Quaternion.identity);
        
        displayed.transform.parent = transform;
        displayed.GetComponent<Renderer>().material.color = GameColors.PlayerDisplayColor(gamePiece.GetColor());

        // Storing the object on the piece is what lets Refresh and Remove find it later.
        gamePiece.AssignDisplayedObject(displayed);
    }

    public void Refresh(GamePiece gamePiece) {
        // Moves the existing object instead of recreating it, so Draw must already have run for
        // this piece.
        gamePiece.GetDisplayedObject().transform.position = 
                     ToDisplayCoords(gamePiece.Coords(), gamePieceOffsetY);
    }

    public void Remove(GamePiece gamePiece) {
        Destroy(gamePiece.GetDisplayedObject());
    }

    /// <summary>
    /// Colliders come back in the same order as cells, so the collider at index i belongs to
    /// cells[i].
    /// </summary>
    public Collider[] HighlightCells(GameSpaceCoords[] cells) {
        highlightedCells = new GameObject[cells.Length];
        Collider[] highlightedCellColliders = new Collider[cells.Length];
        int c = 0;
        foreach (GameSpaceCoords cell in cells) {
            GameObject hc = (GameObject) Instantiate(highlightedCell, 
                                                     ToDisplayCoords(cell, gamePieceOffsetY), 
                                                     Quaternion.identity);
            hc.transform.parent = transform;
            highlightedCells[c] = hc;
            highlightedCellColliders[c++] = hc.GetComponent<Collider>();
        }

        return highlightedCellColliders;
    }

    public void TurnOffHighlightedCells() {
        // Needs a prior HighlightCells call, since the list is null before that and after this
        // method.
        foreach (GameObject hc in highlightedCells) {
            Destroy(hc);
        }
        highlightedCells = null;
    }

    private void AdjustBoard() {
        // One unit per cell times scaleFactor, e.g. M = 8, H = 5, N = 4 gives (0.8, 0.6, 0.4) with
        // the 1.2 stretch on height.
        transform.localScale = new Vector3(GameDimensions.M, GameDimensions.H * vericalStretch, GameDimensions.N) 
                                            * scaleFactor;
        // Moves pieces from the cell centre toward the cell floor: half a cell minus the piece's
        // half-height, stretched, then raised by gapFromFloor. e.g. extents.y 0.3 gives −0.2 × 1.2
        // = −0.24 plus the gap.
        gamePieceOffsetY = -(0.5f - simplePiece.GetComponent<Renderer>().bounds.extents.y) * vericalStretch 
                                                 + gapFromFloor;

        Material boardMaterial;

        boardMaterial = transform.FindChild("Plane Bottom").GetComponent<Renderer>().material;
        // Texture scale is cells × 0.25, so the texture repeats once every four cells. Each offset
        // is 0 or one cell (0.25), chosen by the parity of the sizes involved; e.g. N = 5 gives
        // the bottom an offset of (0, 0.25).
        boardMaterial.mainTextureScale = new Vector2(GameDimensions.M, GameDimensions.N) * cellSize;
        boardMaterial.mainTextureOffset = new Vector2(0, GameDimensions.N % 2) * cellSize;
        
        boardMaterial = transform.FindChild("Plane Left").GetComponent<Renderer>().material;
        boardMaterial.mainTextureScale = new Vector2(GameDimensions.H, GameDimensions.N) * cellSize;
        boardMaterial.mainTextureOffset = new Vector2(1, (GameDimensions.N + 1) % 2) * cellSize;

        boardMaterial = transform.FindChild("Plane Right").GetComponent<Renderer>().material;
        boardMaterial.mainTextureScale = new Vector2(GameDimensions.H, GameDimensions.N) * cellSize;
        boardMaterial.mainTextureOffset = new Vector2((GameDimensions.H + 1) % 2, GameDimensions.N % 2) * cellSize;

        boardMaterial = transform.FindChild("Plane Back").GetComponent<Renderer>().material;
        boardMaterial.mainTextureScale = new Vector2(GameDimensions.M, GameDimensions.H) * cellSize;
        boardMaterial.mainTextureOffset = new Vector2(GameDimensions.N % 2,
                                                      (GameDimensions.N+GameDimensions.H+1) % 2) * cellSize;

        boardMaterial = transform.FindChild("Plane Forward").GetComponent<Renderer>().material;
        boardMaterial.mainTextureScale = new Vector2(GameDimensions.M, GameDimensions.H) * cellSize;
        boardMaterial.mainTextureOffset = Vector2.one * cellSize;

        boardMaterial = transform.FindChild("Plane Top").GetComponent<Renderer>().material;
        boardMaterial.mainTextureScale = new Vector2(GameDimensions.M, GameDimensions.N) * cellSize;
        boardMaterial.mainTextureOffset = new Vector2(GameDimensions.H % 2,
                                                      (GameDimensions.N + GameDimensions.H + 1) % 2) * cellSize;
    }

    private void AdjustGrid() {
        Material gridMaterial;

        // Grid faces are only tiled, with no parity offsets.
        gridMaterial = transform.FindChild("Grid Planes/Top").GetComponent<Renderer>().material;
        gridMaterial.mainTextureScale = new Vector2(GameDimensions.M, GameDimensions.N) * cellSize;

        gridMaterial = transform.FindChild("Grid Planes/Bottom").GetComponent<Renderer>().material;
        gridMaterial.mainTextureScale = new Vector2(GameDimensions.M, GameDimensions.N) * cellSize;

        gridMaterial = transform.FindChild("Grid Planes/Back").GetComponent<Renderer>().material;
        gridMaterial.mainTextureScale = new Vector2(GameDimensions.M, GameDimensions.H) * cellSize;

        gridMaterial = transform.FindChild("Grid Planes/Forward").GetComponent<Renderer>().material;
        gridMaterial.mainTextureScale = new Vector2(GameDimensions.M, GameDimensions.H) * cellSize;

        gridMaterial = transform.FindChild("Grid Planes/Left").GetComponent<Renderer>().material;
        gridMaterial.mainTextureScale = new Vector2(GameDimensions.H, GameDimensions.N) * cellSize;

        gridMaterial = transform.FindChild("Grid Planes/Right").GetComponent<Renderer>().material;
        gridMaterial.mainTextureScale = new Vector2(GameDimensions.H, GameDimensions.N) * cellSize;
    }

    private void CreateMiddlePlanes() {
        // y0 = −H/2 puts plane h on the boundary between layers h−1 and h; e.g. H = 5 gives planes
        // at −1.5, −0.5, 0.5 and 1.5 before stretching.
        float y0 = -0.5f * GameDimensions.H;

        // Scales the referenced transparentPlane object itself, and every copy inherits that
        // scale.
        transparentPlane.transform.localScale = new Vector3(GameDimensions.M, GameDimensions.H * vericalStretch,
                                                            GameDimensions.N) * scaleFactor;

        // Creates H−1 planes, one per inner layer boundary, and none at the top or bottom.
        for (int h = GameDimensions.H - 1; h > 0; h-- ) {
            GameObject transparentPlaneCopy = (GameObject) Instantiate(transparentPlane, new Vector3(0, (h + y0) * vericalStretch, 0),
                                                                       Quaternion.identity);

            Material materialUp = transparentPlaneCopy.transform.FindChild("Face Up")
                                                      .GetComponent<Renderer>().material;
            materialUp.mainTextureScale = new Vector2(GameDimensions.M, GameDimensions.N) * cellSize;
            materialUp.mainTextureOffset = new Vector2(h % 2, (h + GameDimensions.N) % 2) * cellSize;

            Material materialDown = transparentPlaneCopy.transform.FindChild("Face Down")
                                                        .GetComponent<Renderer>().material;
            materialDown.mainTextureScale = new Vector2(GameDimensions.M, GameDimensions.N) * cellSize;
            // The two faces differ by one cell in x offset; e.g. h = 2 gives 0 for the up face and
            // 0.25 for the down face.
            materialDown.mainTextureOffset = new Vector2((h + 1) % 2, (h + GameDimensions.N) % 2) * cellSize;

            // Setting the parent after placement keeps the copy's world position.
            transparentPlaneCopy.transform.parent = transform;
        }
    }
}
