/*
 * Copies inspector settings for free-version limits and ads into statics in Awake, so the static
 * getters report defaults until a GameInfo component has awoken. It also keeps process-wide state:
 * the current mode, AI level, last loaded screen and Facebook login result. From the level names
 * it derives the AI player's display name.
 */
using UnityEngine;

public class GameInfo : MonoBehaviour
{
  // Game Info
  public const string androidStoreUrl = "https://play.google.com/store/apps/details?id=com.example.Checkers3D";
  public const string buyFullVersionMsg = "Enjoying this game? Upgrade to the full, ad free version! (will redirect page)";

  public bool isFreeVersion;
  public int maxAiLevelEnabledInFreeVersion;
  public int maxBoardLevelEnabledInFreeVersion;
  public bool enableAdsInMenuScreens;
  public bool enableAdsInGameScene;
  public int startAdsAfterNoOfGames;

  // Game Info
  private static bool s_isFreeVersion;
  private static int s_maxAiLevelEnabledInFreeVersion;
  private static int s_maxBoardLevelEnabledInFreeVersion;
  private static bool s_enableAdsInMenuScreens;
  private static bool s_enableAdsInGameScene;
  private static int s_startAdsAfterNoOfGames = 0;

  private static bool s_facebookLoginSuccess = false;
  private static bool s_facebookLoginEnded = false;

  public static int lastLoadedScreen = 0;
  public static GameMode gameMode = GameMode.AI;

  public static int AILevel = 0;
  private static int s_aiNameStartIndex;

  /// <summary>
  /// Every name must put its opening quote at the same index and end with the closing quote,
  /// because AIPlayerName cuts between these positions.
  /// </summary>
  public static string[] AILevelNames = { "Level 1: \"Dumb Machine\"", "Level 2: \"Simple Cyber-Brain\"", "Level 3: \"Tough Cyber-Brain\"", "Level 4: \"Supreme Intelligence\"" };

  public static void OpenAndroidStoreURL()
  {
    OpenURL(androidStoreUrl);
  }

  public static void OpenURL(string fullURL)
  {
    Application.OpenURL(fullURL);
  }

  public static bool IsFreeVersion
  {
    get { return s_isFreeVersion; }
  }

  public static int MaxAiLevelEnabledInFreeVersion
  {
    get { return s_maxAiLevelEnabledInFreeVersion; }
  }

  public static int MaxBoardLevelEnabledInFreeVersion
  {
    get { return s_maxBoardLevelEnabledInFreeVersion; }
  }

  public static bool EnableAdsInMenuScreens
  {
    get { return s_enableAdsInMenuScreens; }
  }

  public static bool EnableAdsInGameScene
  {
    get { return s_enableAdsInGameScene; }
  }

  public static bool FacebookLoginSuccess
  {
    get { return s_facebookLoginSuccess; }
  }

  public static bool FacebookLoginEndedIfNeeded
  {
    get { return true; }
  }

  public static void SetFacebookLoginSuccess()
  {
    s_facebookLoginSuccess = true;
    s_facebookLoginEnded = true;
  }

  public static void SetFacebookLoginFailed()
  {
    s_facebookLoginSuccess = false;
    s_facebookLoginEnded = true;
  }

  public static bool EnableCurrentAdInMenu
  {
    // Menu ads show only when enabled and some mode has reached the configured number of games;
    // with a threshold of 0 this reduces to the enabled flag.
    get { return s_enableAdsInMenuScreens && GameCounter.IsNoOfGamesInOneSection(s_startAdsAfterNoOfGames); }
  }

  public static bool EnableCurrentAdInGame
  {
    get { return s_enableAdsInGameScene; }
  }

  /// <summary>
  /// This is the highest valid AILevel index, one less than the number of names.
  /// </summary>
  public static int MaxAILevel
  { get { return (AILevelNames.Length - 1); } }

  public static string AIPlayerName
  {
    get
    {
      // The length drops the closing quote. For "Level 1: \"Dumb Machine\"" the start is 10 and
      // the length is 23 - 10 - 1 = 12, which gives Dumb Machine.
      int aiNameLengthIncludesQuotation = AILevelNames[AILevel].Length - s_aiNameStartIndex - 1;
      return AILevelNames[AILevel].Substring(s_aiNameStartIndex, aiNameLengthIncludesQuotation);
    }
  }

  //===============================================Functions===============================================

  void Awake()
  {
    s_isFreeVersion = isFreeVersion;
    s_maxAiLevelEnabledInFreeVersion = maxAiLevelEnabledInFreeVersion;
    s_maxBoardLevelEnabledInFreeVersion = maxBoardLevelEnabledInFreeVersion;
    s_enableAdsInMenuScreens = enableAdsInMenuScreens;
    s_enableAdsInGameScene = enableAdsInGameScene;
    s_startAdsAfterNoOfGames = startAdsAfterNoOfGames;
    // Adding 1 skips the quote itself, and until Awake sets this index it is 0.
    s_aiNameStartIndex = AILevelNames[0].IndexOf('"') + 1;
  }
}
