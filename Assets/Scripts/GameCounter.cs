/*
 * Counts started games per mode in static counters, which last for the whole process. Each Start
 * of this component adds one to the counter for GameInfo.gameMode.
 */
using UnityEngine;
public class GameCounter : MonoBehaviour
{
  private static int counterAI;
  private static int counter2Player;
  private static int counterNetwork;

  public static int Count
  {
    get { return counterAI + counter2Player + counterNetwork; }
  }

  /// <summary>
  /// Returns true when any single mode reaches the threshold, so a threshold of 0 always returns
  /// true.
  /// </summary>
  public static bool IsNoOfGamesInOneSection(int threshold)
  {
    return
        (counterAI >= threshold) ||
        (counter2Player >= threshold) ||
        (counterNetwork >= threshold);
  }

  void Start()
  {
    if (GameInfo.gameMode.Equals(GameMode.AI))
    { counterAI++; }
    else if (GameInfo.gameMode.Equals(GameMode.twoPlayers))
    { counter2Player++; }
    else if (GameInfo.gameMode.Equals(GameMode.network))
    { counterNetwork++; }
  }
}
