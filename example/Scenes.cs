// The example host's scenes, built in code in build order with the objects, names, tags, components and
// inspector values the scripts look up; scene files are not written and the art is blank. The free build.
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// The index is the build order used by Host.LoadScene, so scene 0, which Program loads first,
    /// is the Welcome Screen.
    /// </summary>
    public static readonly string[] Names = { "Welcome Screen", "AI Setup Screen", "Connection Screen", "Two Player Setup Screen", "Instructions Screen", "Game Scene" };

    public static void Register()
    {
        // The welcome menu is the only one that gets the logo, the scrolling background and
        // AdsLoader.
        Host.RegisterScene(Names[0], () => Menu<WelcomeScreenGUI>(true).AddComponent<AdsLoader>());
        Host.RegisterScene(Names[1], () => Menu<AISetupScreenGUI>(false).AddComponent<BestAchievement>());
        Host.RegisterScene(Names[2], () =>
        {
            GameObject gui = Menu<ConnectionScreenGUI>(false);
            // MultiplayerServer sits on the same object as the PhotonView because
            // PhotonHost.Invoke runs [PunRPC] methods only on components of the view's own object.
            gui.AddComponent<MultiplayerServer>().runInBackground = true;
            gui.AddComponent<PhotonView>();
        });
        Host.RegisterScene(Names[3], () => Menu<TwoPlayerSetupScreenGUI>(false));
        Host.RegisterScene(Names[4], Instructions);
        Host.RegisterScene(Names[5], Game);
    }

    static GameObject Obj(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        return go;
    }

    /// <summary>
    /// Built fresh in every scene. It holds the free-build limits: AI level and board level capped
    /// at 1, ads in menus but not in the game scene, and startAdsAfterNoOfGames set to 1. It also
    /// holds the player, button and text colours that GameColors serves.
    /// </summary>
    static void GameInfoObject()
    {
        GameObject go = Obj("Game Info");
        GameInfo info = go.AddComponent<GameInfo>();
        info.isFreeVersion = true;
        info.maxAiLevelEnabledInFreeVersion = 1;
        info.maxBoardLevelEnabledInFreeVersion = 1;
        info.enableAdsInMenuScreens = true;
        info.enableAdsInGameScene = false;
        info.startAdsAfterNoOfGames = 1;
        GameColors colors = go.AddComponent<GameColors>();
        colors.whitePlayerColor = new Color(0.95f, 0.9f, 0.8f);
        colors.blackPlayerColor = new Color(0.25f, 0.1f, 0.1f);
        colors.guiButtonsColor = new Color(0.4f, 0.4f, 0.8f);
        colors.infoColor = Color.white;
        colors.messagesColor = Color.yellow;
    }

    static void MainCamera(string name)
    {
        GameObject cam = Obj(name);
        // The MainCamera tag is what Camera.main searches for.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
    }

    static GUIText Text(GameObject go, string text, int fontSize = 16)
    {
        GUIText t = go.AddComponent<GUIText>();
        t.text = text;
        t.fontSize = fontSize;
        return t;
    }

    /// <summary>
    /// Every scene gets one object tagged Ad; only menus built by Menu set showAd.
    /// </summary>
    static void Ad(bool show)
    {
        GameObject ad = Obj("Ad");
        ad.tag = "Ad";
        ad.AddComponent<GoogleAdController>().showAd = show;
    }

    /// <summary>
    /// Builds the shared menu layout: game info, camera, the 45-point header, the welcome extras, a
    /// shown ad, and a GUI object carrying screen script T with a fresh skin. The GUI object is
    /// returned so a scene can add components beside T.
    /// </summary>
    static GameObject Menu<T>(bool welcome) where T : ScreenGUIBase, new()
    {
        GameInfoObject();
        MainCamera("Main Camera");
        GameObject header = Obj("Header");
        GUIText headerText = Text(header, "3D Checkers", 45);
        headerText.color = new Color(1f, 0.85f, 0.2f);
        header.AddComponent<HeaderSizeAdjuster>();
        if (welcome)
        {
            GameObject logo = Obj("Logo");
            logo.AddComponent<GUITexture>().pixelInset = new Rect(-64, -64, 128, 128);
            logo.AddComponent<ScreenshotSizeAdjuster>();
            GameObject background = Obj("Background");
            // The four UVs are the corners of a unit quad. The setter stores a copy, so later
            // changes to this array do not reach the mesh.
            background.AddComponent<MeshFilter>().mesh.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
            BackgroundScroller scroller = background.AddComponent<BackgroundScroller>();
            scroller.startTimeSec = 1;
            scroller.scrollSpeed = 0.02f;
        }
        Ad(true);
        GameObject gui = Obj("GUI");
        gui.AddComponent<T>().guiSkin = Skin();
        return gui;
    }

    static GUISkin Skin()
    {
        GUISkin skin = new GUISkin();
        skin.button.fontSize = 16;
        return skin;
    }

    /// <summary>
    /// Here the header is a child of Text and has no HeaderSizeAdjuster, and the ad is hidden.
    /// </summary>
    static void Instructions()
    {
        GameInfoObject();
        MainCamera("Main Camera");
        GameObject text = Obj("Text");
        Text(Obj("Header", text.transform), "3D Checkers", 45);
        Ad(false);
        Obj("GUI").AddComponent<InstructionsScreenGUI>().guiSkin = Skin();
    }

    static void Game()
    {
        GameInfoObject();
        // GameCounter goes only on the game scene's Game Info, found by the name GameInfoObject
        // just gave it.
        GameObject.Find("Game Info").AddComponent<GameCounter>();

        // The only camera object in this scene. It is tagged MainCamera, sits ten units back on z,
        // and carries CameraControl with v0 of 30 plus FieldOfViewControl.
        GameObject cameraSystem = Obj("Camera System");
        cameraSystem.tag = "MainCamera";
        cameraSystem.transform.position = new Vector3(0, 0, -10);
        cameraSystem.AddComponent<Camera>();
        cameraSystem.AddComponent<CameraControl>().v0 = 30;
        cameraSystem.AddComponent<FieldOfViewControl>();

        GameObject background = Obj("Background");
        // Thirty by twenty units, placed thirty units in front of the camera on the far side of
        // the board.
        background.transform.position = new Vector3(0, 0, 20);
        background.transform.localScale = new Vector3(30, 20, 1);
        background.AddComponent<BackgroundAdjuster>();

        GameObject display = Obj("Display");
        display.AddComponent<DisplayAdjuster>();
        display.AddComponent<Display>();
        // The turn and message lines sit at landscape y 0.95 and 0.85; Layout puts them 0.05 lower
        // in portrait.
        Layout(Obj("Player Turn", display.transform), 0.95f).AddComponent<FontSizeAdjuster>();
        Layout(Obj("Messages", display.transform), 0.85f).AddComponent<FontSizeAdjuster>();
        PlayerDisplay(display, PlayerColor.black, false);
        PlayerDisplay(display, PlayerColor.white, true);

        GameObject board = Obj("Board");
        // The renderer gets templates for simple pieces, kings, highlighted-cell markers and the
        // transparent plane, plus a gap of 0.05 from the floor.
        Board3DRenderer renderer = board.AddComponent<Board3DRenderer>();
        renderer.simplePiece = Piece("Piece", 0.3f);
        renderer.upgradedPiece = Piece("King", 0.45f);
        // The marker template gets its tag and a collider, so a ray can hit it and BoardView can
        // find it.
        renderer.highlightedCell = Solid("Marker", null, new Vector3(0.3f, 0.3f, 0.3f));
        renderer.highlightedCell.tag = "Marker";
        renderer.highlightedCell.AddComponent<Collider>();
        Host.Prefab(renderer.highlightedCell);
        GameObject plane = Obj("Transparent Plane");
        Solid("Face Up", plane.transform, Vector3.one);
        Solid("Face Down", plane.transform, Vector3.one);
        renderer.transparentPlane = Host.Prefab(plane);
        renderer.gapFromFloor = 0.05f;
        board.AddComponent<MainControl>();
        board.AddComponent<PhotonView>();
        // A 10-unit box around the origin, so rays through the board area hit the board.
        board.AddComponent<Collider>().size = new Vector3(10, 10, 10);
        // Six walls named "Plane X" go under Board, and six grid faces go under Grid Planes; each
        // is a unit renderer.
        foreach (string face in new[] { "Bottom", "Left", "Right", "Back", "Forward", "Top" })
            Solid("Plane " + face, board.transform, Vector3.one);
        GameObject grid = Obj("Grid Planes", board.transform);
        foreach (string face in new[] { "Top", "Bottom", "Back", "Forward", "Left", "Right" })
            Solid(face, grid.transform, Vector3.one);

        Obj("Screenshot").AddComponent<ScreenshotCaptureController>();
        Ad(false);
    }

    static GameObject Solid(string name, Transform parent, Vector3 scale)
    {
        GameObject go = Obj(name, parent);
        go.transform.localScale = scale;
        go.AddComponent<Renderer>();
        return go;
    }

    /// <summary>
    /// Pieces are 0.6 across; a simple piece is 0.3 high and a king 0.45. The collider box follows
    /// that scale. The highlight controller supplies the colour that BoardView blends to spot a
    /// picked piece.
    /// </summary>
    static GameObject Piece(string name, float height)
    {
        GameObject piece = Solid(name, null, new Vector3(0.6f, height, 0.6f));
        piece.tag = "Piece";
        piece.AddComponent<Collider>();
        piece.AddComponent<GameObjectHighlightController>();
        return Host.Prefab(piece);
    }

    /// <summary>
    /// Adds an empty GUIText and its landscape y. The portrait y is 0.05 lower, so 0.9 becomes
    /// 0.85.
    /// </summary>
    static GameObject Layout(GameObject go, float y)
    {
        Text(go, string.Empty);
        LayoutSettings layout = go.AddComponent<LayoutSettings>();
        layout.LandscapeYCoord = y;
        layout.PortraitYCoord = y - 0.05f;
        return go;
    }

    /// <summary>
    /// Black's panel is not right-sided and white's is. Each panel has a name at y 0.9, then king
    /// and simple piece counts at 0.8. Each count has a 24-pixel icon whose layout sets only a
    /// landscape y.
    /// </summary>
    static void PlayerDisplay(GameObject display, PlayerColor player, bool rightSided)
    {
        GameObject root = Obj((player == PlayerColor.black ? "Black" : "White") + " Player Display", display.transform);
        root.AddComponent<ScaleAdjuster>().isRightSided = rightSided;
        Layout(Obj("Player Name", root.transform), 0.9f).AddComponent<NameDisplayInitializer>().player = player;
        GameObject info = Obj("Info", root.transform);
        foreach (GamePieceType type in new[] { GamePieceType.kingPiece, GamePieceType.simplePiece })
        {
            string kind = type == GamePieceType.kingPiece ? "King" : "Simple";
            PiecesCountControl count = Layout(Obj(kind + " Pieces Count", info.transform), 0.8f).AddComponent<PiecesCountControl>();
            count.player = player;
            count.pieceType = type;
            GameObject texture = Obj(kind + " Piece Texture", info.transform);
            texture.AddComponent<GUITexture>().pixelInset = new Rect(0, 0, 24, 24);
            texture.AddComponent<LayoutSettings>().LandscapeYCoord = 0.8f;
            texture.AddComponent<PieceTextureInitializer>().player = player;
        }
    }
}
