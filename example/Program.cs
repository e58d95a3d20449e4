// The example host: loads scene 0, then reads one command a line from standard input and after each prints the
// screen, the pieces on the board and what went to the other player.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Host.SetScreen(800, 480, 160, ScreenOrientation.Landscape);
        Host.LoadScene(0);
        Host.Frame();
        Print();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try
            {
                if (!Run(line)) break;
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("(bad command: " + e.Message + ")");
            }
            if (!Host.QuitRequested) Print();
        }
        Console.WriteLine(Host.QuitRequested ? "(the game quit)" : "(end of input)");
    }

    /// <summary>
    /// Count of PhotonHost.SentToOther entries already printed. Print starts from here and moves it
    /// forward, so each RPC to the other player is shown once, after the command that caused it.
    /// </summary>
    static int sent;

    /// <summary>
    /// Joins names from the object up to its root, leaving the root out. A root, or a direct child
    /// of a root, gives only its own name. For Display/Black Player Display/Info/King Pieces Count
    /// this yields "Black Player Display/Info/King Pieces Count".
    /// </summary>
    static string Path(Transform t)
    {
        return t.parent == null || t.parent.parent == null ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name;
    }

    /// <summary>
    /// Returns false only for quit, which ends Main's loop. Commands that return early (key, wait,
    /// seed, camera, an unknown command, a click that finds nothing) skip the closing Host.Frame,
    /// and the rest run exactly one frame. Parse and index errors go to Main's catch.
    /// </summary>
    static bool Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // w[0] always exists because Main drops blank lines. rest is everything after the command
        // word, with its spacing kept, since labels and field names may contain spaces.
        string rest = line.Substring(w[0].Length).Trim();
        switch (w[0])
        {
            case "press":
                int occurrence = 1;
                // A trailing "#n" picks the nth match: "press Play #2" presses the second Play,
                // with rest set to "Play". Because more than two words are needed, "press #2"
                // presses a label named "#2".
                if (w.Length > 2 && w[^1].StartsWith("#"))
                {
                    occurrence = int.Parse(w[^1].Substring(1));
                    rest = rest.Substring(0, rest.LastIndexOf('#')).Trim();
                }
                Console.WriteLine("(" + Host.Press(rest, occurrence) + ")");
                break;
            case "type":
                // The form is "type FIELD = TEXT". Without " = ", eq is -1 and Substring throws
                // ArgumentOutOfRangeException, which Main reports as a bad command. A literal \n
                // in TEXT becomes a newline.
                int eq = rest.IndexOf(" = ", StringComparison.Ordinal);
                Console.WriteLine(Host.Type(rest.Substring(0, eq), rest.Substring(eq + 3).Replace("\\n", "\n")) ? "(typed)" : "(no such field)");
                break;
            case "key":
                // Escape is the only key recognised by name; every other word sends F10.
                Host.Key(w[1].ToLowerInvariant() == "escape" ? KeyCode.Escape : KeyCode.F10);
                return true;
            case "wait":
                Host.RunSeconds(double.Parse(w[1], CultureInfo.InvariantCulture));
                return true;
            case "screen":
                // The form is "screen W H [DPI] [portrait]". DPI falls back to the current
                // Screen.dpi, and the orientation is landscape unless the fifth word is exactly
                // portrait.
                Host.SetScreen(int.Parse(w[1]), int.Parse(w[2]), w.Length > 3 ? float.Parse(w[3], CultureInfo.InvariantCulture) : Screen.dpi,
                    w.Length > 4 && w[4] == "portrait" ? ScreenOrientation.Portrait : ScreenOrientation.Landscape);
                break;
            case "seed":
                Host.Seed(int.Parse(w[1]));
                return true;
            case "click":
                // Takes either "click at X Y" in screen pixels or "click KIND M N H" on a board
                // object. KIND marker means a marker, and any other word means a piece.
                if (w[1] == "at") Host.ClickAt(new Vector2(float.Parse(w[2], CultureInfo.InvariantCulture), float.Parse(w[3], CultureInfo.InvariantCulture)));
                else
                {
                    GameObject target = BoardView.Find(w[1], int.Parse(w[2]), int.Parse(w[3]), int.Parse(w[4]));
                    if (target == null) { Console.WriteLine("(no " + w[1] + " there)"); return true; }
                    Host.ClickOn(target);
                }
                break;
            case "doubleclick":
                Host.ClickAt(new Vector2(Screen.width / 2f, Screen.height / 2f), 2);
                break;
            case "drag":
                Host.Drag(new Vector2(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture)));
                break;
            case "camera":
                Console.WriteLine("camera at " + Camera.main.transform.position);
                return true;
            case "server":
                // Any word other than players, drop and refuse-rooms resets the server. That word
                // sets Unreachable or Full and clears the other flag and RefuseNewRooms, so
                // "server ok" clears all three.
                if (w[1] == "players") PhotonHost.OtherPlayersOnline = int.Parse(w[2]);
                else if (w[1] == "drop") PhotonHost.LoseConnection();
                else if (w[1] == "refuse-rooms") PhotonHost.RefuseNewRooms = true;
                else { PhotonHost.Unreachable = w[1] == "unreachable"; PhotonHost.Full = w[1] == "full"; PhotonHost.RefuseNewRooms = false; }
                break;
            // This guarded case comes first, so "room close NAME" is not read as a room named
            // close.
            case "room" when w[1] == "close":
                PhotonHost.CloseRoom(w[2]);
                break;
            case "room":
                ExitGames.Client.Photon.Hashtable props = new ExitGames.Client.Photon.Hashtable();
                // The form is "room NAME PLAYER SKILL DIM", where the name property holds PLAYER.
                // With noprops as the fourth word the room has no properties. Any line ending in
                // closed adds the room closed.
                if (w[3] != "noprops") { props["name"] = w[2]; props["skill"] = int.Parse(w[3]); props["dim"] = int.Parse(w[4]); }
                PhotonHost.AddRoom(w[1], w[2], props, !line.EndsWith("closed"));
                break;
            case "other":
                if (w[1] == "join") Console.WriteLine(PhotonHost.OtherPlayerJoins(string.Join(" ", w.Skip(2))) ? "(joined)" : "(no room to join)");
                else if (w[1] == "leave") PhotonHost.OtherPlayerLeaves();
                else if (w[1] == "rpc") PhotonHost.Rpc(w[2], w.Skip(3).Select(a => int.TryParse(a, out int i) ? (object)i : a).ToArray());
                break;
            case "pieces":
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("(unknown command)");
                return true;
        }
        Host.Frame();
        return true;
    }

    /// <summary>
    /// Prints in this order: the scene and game time, the GUI lines, each non-empty GUIText by path
    /// (newlines shown as " / "), the pieces and markers, then the RPCs sent since the last print.
    /// </summary>
    static void Print()
    {
        Console.WriteLine("=== " + Host.LoadedSceneName + " (t=" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "s) ===");
        foreach (string l in Host.GuiLines) Console.WriteLine(l);
        foreach (GUIText t in Host.FindAll<GUIText>().Where(t => t.text.Length > 0))
            Console.WriteLine(Path(t.transform) + ": " + t.text.Replace("\n", " / "));
        List<string> pieces = BoardView.List("Piece"), markers = BoardView.List("Marker");
        if (pieces.Count > 0) Console.WriteLine("pieces: " + string.Join(", ", pieces));
        if (markers.Count > 0) Console.WriteLine("markers: " + string.Join(", ", markers));
        for (; sent < PhotonHost.SentToOther.Count; sent++) Console.WriteLine("-> other player: " + PhotonHost.SentToOther[sent]);
    }
}

/// <summary>Reads the board's displayed pieces and markers back into game coordinates (m n h).</summary>
public static class BoardView
{
    static IEnumerable<GameObject> Objects(string tag)
    {
        // Only objects whose direct parent is named Board count. Tagged objects anywhere else,
        // such as parentless ones, are left out.
        return Host.SceneObjects.Where(g => g.tag == tag && g.transform.parent != null && g.transform.parent.gameObject.name == "Board");
    }

    /// <summary>
    /// Undoes the board layout: x and z are centred on the origin, and y rises 1.2 per level. With
    /// M = 4, x = -1.5 gives m = 0. With H = 3, y = 1.2 gives h = 2.
    /// </summary>
    static int[] Coords(GameObject go)
    {
        Vector3 p = go.transform.position;
        return new[] { (int)Math.Round(p.x + (GameDimensions.M - 1) / 2f), (int)Math.Round(p.z + (GameDimensions.N - 1) / 2f),
                       (int)Math.Round(p.y / 1.2f + (GameDimensions.H - 1) / 2f) };
    }

    /// <summary>
    /// A piece's side comes from its material colour. A match with a player's display colour gives
    /// that player. A match with the halfway blend of the highlight colour and that player's colour
    /// gives "(picked)". Any other colour gives "?". Example output: "white king 2 0 1".
    /// </summary>
    public static string Describe(GameObject go)
    {
        int[] c = Coords(go);
        string at = c[0] + " " + c[1] + " " + c[2];
        if (go.tag == "Marker") return at;
        Color color = go.GetComponent<Renderer>().material.color;
        string side = "?";
        foreach (PlayerColor player in new[] { PlayerColor.white, PlayerColor.black })
        {
            Color own = GameColors.PlayerDisplayColor(player);
            if (color.Equals(own)) side = player.ToString();
            else if (color.Equals(Color.Lerp(go.GetComponent<GameObjectHighlightController>().highlightColor, own, 0.5f))) side = player + " (picked)";
        }
        return side + (go.name.StartsWith("King") ? " king " : " ") + at;
    }

    /// <summary>
    /// The list is sorted, so the output does not depend on scene order.
    /// </summary>
    public static List<string> List(string tag) { return Objects(tag).Select(Describe).OrderBy(s => s).ToList(); }

    public static GameObject Find(string kind, int m, int n, int h)
    {
        // Returns the first object at exactly those coordinates, or null, which Run reports as
        // nothing there.
        return Objects(kind == "marker" ? "Marker" : "Piece").FirstOrDefault(g => Coords(g).SequenceEqual(new[] { m, n, h }));
    }
}
