/*
 * Plays online through the lobby and game scenes with PhotonHost acting as the server and the
 * other player. Lobby resets it, opens the connection scene and types a name, while HostGame and
 * JoinGame reach a game from either side with a chosen first colour. PhotonHost.Rpc delivers a
 * call from the other player, PhotonHost.SentToOther records this client's calls as text, and
 * AddRoom, CloseRoom and the leave and connection calls change the server's state. Most effects
 * show only after Host.Frame, so the tests count frames closely.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The online lobby and game, through the example's scenes and the Photon stand-in's host side.</summary>
public class OnlineTests
{
    static void Lobby(string name = "Ann")
    {
        PhotonHost.Reset();
        Play.Start(2);
        // Connected, with no room list yet: the buttons are drawn, Join disabled.
        Assert.Contains("[Join Game (disabled)]  [New Game]  [Back]", Play.Screen);
        Host.Frame();
        Play.Type("Your Name:", name);
    }

    /// <summary>This client creates a game, Bob joins, and the first player drawn is the given colour.</summary>
    static void HostGame(PlayerColor first)
    {
        Lobby();
        Play.Press("New Game");
        Play.Press("Create Game!");
        Assert.Contains("Waiting For Opponent...", Play.Screen);
        Play.Press("OK");
        // True means the server let Bob into the room.
        Assert.True(PhotonHost.OtherPlayerJoins("Bob"));
        Host.Frame();
        Assert.Equal("StartGame()", PhotonHost.SentToOther.Last());
        // The game draws Range(0, 2) for the first player, 0 for black and 1 for white; each seed
        // is tried with the same draw until one gives the wanted value, then set again so the
        // game's own draw repeats it.
        for (int seed = 0; ; seed++)
        {
            Host.Seed(seed);
            if (UnityEngine.Random.Range(0, 2) == (first == PlayerColor.black ? 0 : 1)) { Host.Seed(seed); break; }
        }
        Host.Frame();
        Assert.Equal("Game Scene", Host.LoadedSceneName);
        // The colour is sent as its enum number.
        Assert.Contains("MakeFirstTurn(" + (int)first + ")", PhotonHost.SentToOther);
    }

    [Fact]
    public void NewGameStartsWhenTheSecondPlayerJoinsWithTheMasterPlayingBlack()
    {
        HostGame(PlayerColor.black);
        Assert.Equal("Your Turn", Play.Text("Player Turn"));
        Assert.Equal("You were randomly chosen to make the first move.", Play.Text("Messages"));
        Assert.Equal("Ann", Play.Text("Black Player Display/Player Name"));
        GameScene.Click("piece", 4, 2, 3);
        // Black moves down in the first coordinate, 4 2 3 to 3 3 4.
        GameScene.Click("marker", 3, 3, 4);
        Assert.Equal(new[] { "MoveRemotePiece(4, 2, 3, 3, 3, 4)", "TurnEnded()" }, PhotonHost.SentToOther.Skip(PhotonHost.SentToOther.Count - 2));
        Assert.Equal("Bob Turn", Play.Text("Player Turn"));
        // A line ending in a newline typed into the chat field is sent with this player's name in
        // front.
        Assert.True(Host.Type(">", "hello\n"));
        Assert.Equal("UpdateChat(Ann: hello)", PhotonHost.SentToOther.Last());
        PhotonHost.Rpc("UpdateChat", "Bob: hi");
        Host.Frame();
        Assert.Contains("Ann: hello\nBob: hi", Play.Screen);
        // Escape in an online game means leaving, which shows as a loss two frames later.
        Host.Key(KeyCode.Escape);
        Host.Frame();
        Host.Frame();
        Assert.Contains("+-- window: You Lost... --", Play.Screen);
    }

    [Fact]
    public void RoomListLeavesOutBadRoomsAndSharesTenPlacesWithClosedGames()
    {
        Lobby();
        // Eight open and four closed games, plus one whose skill is not a number, which must stay
        // off the list.
        for (int i = 0; i < 8; i++) PhotonHost.AddRoom("open" + i, "P" + i, Props("P" + i), true);
        for (int i = 0; i < 4; i++) PhotonHost.AddRoom("closed" + i, "C" + i, Props("C" + i), false);
        PhotonHost.AddRoom("bad", "Eve", new ExitGames.Client.Photon.Hashtable { { "name", "Eve" }, { "skill", "high" }, { "dim", 0 } }, true);
        Host.Frame();
        string screen = Play.Screen;
        // The eight open games fill eight of the ten places, so only two closed ones are shown,
        // marked as playing.
        Assert.Equal(8, screen.Split('\n').Count(l => l.StartsWith("( ) P")));
        Assert.Equal(2, screen.Split('\n').Count(l => l.StartsWith("C") && l.EndsWith("Status: Playing")));
        Assert.DoesNotContain("Eve", screen);
    }

    static ExitGames.Client.Photon.Hashtable Props(string name)
    {
        return new ExitGames.Client.Photon.Hashtable { { "name", name }, { "skill", 2 }, { "dim", 1 } };
    }

    [Fact]
    public void ConnectingTriesThreeTimesThenShowsTheFailureAndAFullServerIsNotRetried()
    {
        PhotonHost.Reset();
        // With the server unreachable, the failure window shows only after the second frame.
        PhotonHost.Unreachable = true;
        Play.Start(2);
        Host.Frame();
        Assert.DoesNotContain("Unable to connect", Play.Screen);
        Host.Frame();
        Assert.Contains("Unable to connect to game server.", Play.Screen);
        Play.Press("OK");
        Assert.Equal("Welcome Screen", Host.LoadedSceneName);

        PhotonHost.Reset();
        // A full server gives its message at once, with no frames for retries.
        PhotonHost.Full = true;
        Play.Start(2);
        Assert.Contains("Sorry, server full.", Play.Screen);
    }

    [Fact]
    public void NameCheckAndJoinFailureWindows()
    {
        // A one-letter name is refused like an empty one.
        Lobby("A");
        PhotonHost.AddRoom("r1", "Carl", Props("Carl"), true);
        Host.Frame();
        Play.Press("New Game");
        Assert.Contains("You need to fill in your name.", Play.Screen);
        Play.Press("OK");
        Play.Type("Your Name:", "Ann");
        Play.Press("Join Game");
        Assert.Contains("You need to choose one of the games.", Play.Screen);
        Play.Press("OK");
        // Skill 2 reads as Expert and dim 1 as the Medium 6X5X5 board; the room closes after it is
        // chosen and before the join.
        Play.Press("Carl  (Expert),   Medium  6X5X5 Board,  Status: Open");
        PhotonHost.CloseRoom("r1");
        Play.Press("Join Game");
        Assert.Contains("Game unavailable.", Play.Screen);
    }

    /// <summary>This client joins Carl's listed game as the guest, and Carl draws the first player.</summary>
    static void JoinGame(PlayerColor first)
    {
        Lobby();
        PhotonHost.AddRoom("r1", "Carl", Props("Carl"), true);
        Host.Frame();
        Play.Press("Carl  (Expert),   Medium  6X5X5 Board,  Status: Open");
        Play.Press("Join Game");
        // The scene changes two frames after StartGame arrives.
        PhotonHost.Rpc("StartGame");
        Host.Frame();
        Host.Frame();
        Assert.Equal("Game Scene", Host.LoadedSceneName);
        PhotonHost.Rpc("MakeFirstTurn", (int)first);
        Host.Frame();
    }

    [Fact]
    public void GuestPlaysWhiteAndChecksEachRelayedMove()
    {
        JoinGame(PlayerColor.black);
        Assert.Equal("Carl Turn", Play.Text("Player Turn"));
        string before = GameScene.Pieces;
        // Moving 4 2 3 straight to 2 2 3 is no legal move, so the board stays as it was and an
        // error is logged.
        PhotonHost.Rpc("MoveRemotePiece", 4, 2, 3, 2, 2, 3);
        Host.Frame();
        Assert.Equal(before, GameScene.Pieces);
        Assert.Contains(Host.Errors, e => e.StartsWith("Rejected remote move"));

        GameScene.SetUp(PlayerColor.black, "W 3 2 2", "W 1 2 2", "W 0 0 0", "B 4 1 1", "B 5 3 4");
        // The relayed double jump, 4 1 1 over 3 2 2 to 2 3 3, then over 1 2 2 to 0 1 1 where the
        // piece is crowned, is checked step by step; TurnEnded then hands the turn over.
        PhotonHost.Rpc("MoveRemotePiece", 4, 1, 1, 2, 3, 3);
        PhotonHost.Rpc("MoveRemotePiece", 2, 3, 3, 0, 1, 1);
        PhotonHost.Rpc("TurnEnded");
        Host.Frame();
        Assert.Equal("black 5 3 4, black king 0 1 1, white 0 0 0", GameScene.Pieces);
        Assert.Equal("Your Turn", Play.Text("Player Turn"));

        Host.Errors.Clear();
        // A plain one-step move from Carl is still rejected, since it is now this client's turn.
        PhotonHost.Rpc("MoveRemotePiece", 5, 3, 4, 4, 2, 3);
        Host.Frame();
        Assert.Contains(Host.Errors, e => e.StartsWith("Rejected remote move"));
        Assert.Contains("black 5 3 4", GameScene.Pieces);

        // Carl leaves and the connection drops before the next frame: still a win.
        PhotonHost.OtherPlayerLeaves();
        PhotonHost.LoseConnection();
        Host.Frame();
        Host.Frame();
        Assert.Contains("+-- window: You Won. --", Play.Screen);
    }

    [Fact]
    public void DrawOfferLeftUnansweredIsAcceptedAfterSixtySeconds()
    {
        JoinGame(PlayerColor.white);
        PhotonHost.Rpc("OtherPlayerOfferedDraw");
        Host.Frame();
        Assert.Contains("Carl offered a draw.", Play.Screen);
        Host.RunSeconds(58.5);
        // 58.5 of the 60 seconds have passed, so 1.5 seconds remain, shown rounded up as 2.
        Assert.Contains("Do you agree? 2 sec.", Play.Screen);
        // Another 1.6 seconds pass the 60-second limit, and the offer is accepted without an
        // answer.
        Host.RunSeconds(1.6);
        Assert.Contains("+-- window: Draw Game. --", Play.Screen);
        Assert.Equal("DrawAccepted()", PhotonHost.SentToOther.Last());
    }

    [Fact]
    public void SurrenderDrawOffersRematchAndTheOtherPlayerLeaving()
    {
        HostGame(PlayerColor.black);
        Play.Press("Offer Draw");
        Assert.Equal("OtherPlayerOfferedDraw()", PhotonHost.SentToOther.Last());
        PhotonHost.Rpc("OtherPlayerRejectedDraw");
        Host.Frame();
        Assert.Contains("Bob rejected the draw offer.", Play.Screen);
        Play.Press("OK");
        // After a rejected offer the button stays disabled; Host.Press returns the button's state.
        Assert.Equal("disabled", Host.Press("Offer Draw"));

        PhotonHost.Rpc("OtherPlayerSurrendered");
        Host.Frame();
        Assert.Contains("+-- window: You Won! --", Play.Screen);
        Assert.Contains("Bob surrendered!", Play.Screen);
        PhotonHost.Rpc("OtherPlayerWaiting");
        Host.Frame();
        Assert.Contains("Bob has challenged you for another game!", Play.Screen);
        int sent = PhotonHost.SentToOther.Count;
        // Accepting the rematch sends StartGame and then the first-player draw, and the new board
        // holds 24 pieces.
        Play.Press("Yes");
        Assert.Equal("StartGame()", PhotonHost.SentToOther[sent]);
        Assert.StartsWith("MakeFirstTurn(", PhotonHost.SentToOther[sent + 1]);
        Assert.Equal(24, GameScene.Pieces.Split(", ").Length);

        Play.Press("Surrender");
        // Yes confirms the surrender.
        Play.Press("Yes");
        Assert.Contains("+-- window: Bob Won. --", Play.Screen);
        Assert.Equal("OtherPlayerSurrendered()", PhotonHost.SentToOther.Last());
        // Both say Yes at once: each request reaches a player who is already waiting.
        Play.Press("Yes");
        Assert.Equal("OtherPlayerWaiting()", PhotonHost.SentToOther.Last());
        PhotonHost.Rpc("OtherPlayerWaiting");
        Host.Frame();
        Assert.Equal("StartGame()", PhotonHost.SentToOther.Last());
        PhotonHost.Rpc("StartGame");
        Host.Frame();
        Host.Frame();
        Assert.Equal(24, GameScene.Pieces.Split(", ").Length);

        // Bob leaves mid-game: a win, which the disconnect that follows does not overwrite.
        PhotonHost.OtherPlayerLeaves();
        Host.Frame();
        Host.Frame();
        Assert.Contains("+-- window: You Won. --", Play.Screen);
        Assert.Contains("Bob has left the game.", Play.Screen);
        Play.Press("OK");
        // OK after the other player leaves goes back to the connection scene.
        Assert.Equal("Connection Screen", Host.LoadedSceneName);
    }
}
