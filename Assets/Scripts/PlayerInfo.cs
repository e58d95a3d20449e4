/*
 * Keeps the two player names, and which side is the application user, in statics whose arrays
 * start out null. Initialize fills them through ResetPlayers on first use, so it must be called
 * before names are read. The white name comes from the PlayerPrefs key Name and falls back to a
 * default.
 */
using UnityEngine;

public class PlayerInfo
{
  private const string defaultPlayer1Name = "Player 1";
  private const string defaultPlayer2Name = "Player 2";
  public const int MaxNameLength = 15;

  private static string[] playerNames = new string[2];
  private static PlayerColor userNameColor = PlayerColor.empty;

  private static string[] defaultPlayerNames = new string[2];

  public static void Initialize()
  {
    if (
        (playerNames[0] == null) ||
        (playerNames[1] == null) ||
        userNameColor.Equals(PlayerColor.empty))
    {
      ResetPlayers();
    }
  }

  public static void ResetPlayers()
  {
    playerNames[PlayerColor.white.GetHashCode()] = PlayerPrefs.GetString("Name", defaultPlayer1Name);
    playerNames[PlayerColor.black.GetHashCode()] = defaultPlayer2Name;
    userNameColor = PlayerColor.white;

    defaultPlayerNames[PlayerColor.white.GetHashCode()] = defaultPlayer1Name;
    defaultPlayerNames[PlayerColor.black.GetHashCode()] = defaultPlayer2Name;
  }

  public static void SetPlayerName(PlayerColor playerColor, string name, bool checkLength = true)
  {
    // Null or empty names are ignored and the previous name is kept; with checkLength, longer
    // names are cut to 15 characters.
    if ((name != null) && (name.Length > 0))
    {
      playerNames[playerColor.GetHashCode()] =
              ((name.Length > MaxNameLength) && checkLength) ?
              name.Substring(0, MaxNameLength) : name;
    }
  }

  public static string GetPlayerName(PlayerColor playerColor)
  {
    return playerNames[playerColor.GetHashCode()];
  }

  public static string GetApplicationUserName(bool emptyIfDefaultUnchanged = false)
  {
    // Returns empty only when the user's current name still equals that side's default, such as an
    // unchanged Player 1.
    if (
        emptyIfDefaultUnchanged &&
        playerNames[userNameColor.GetHashCode()].Equals(defaultPlayerNames[userNameColor.GetHashCode()]))
    {
      return string.Empty;
    }
    return playerNames[userNameColor.GetHashCode()];
  }

  public static PlayerColor GetApplicationUserColor()
  {
    return userNameColor;
  }

  public static void SetApplicationUserColor(PlayerColor playerColor)
  {
    userNameColor = playerColor;
  }
}
