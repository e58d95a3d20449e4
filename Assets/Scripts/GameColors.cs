/*
 * Copies the player colours set on the component into a static array in Awake, so
 * PlayerDisplayColor gives real values only after that Awake has run.
 */
using UnityEngine;

public class GameColors : MonoBehaviour
{
  public Color whitePlayerColor;
  public Color blackPlayerColor;
  public Color guiButtonsColor;
  public Color infoColor;
  public Color messagesColor;

  //Game data
  private static Color[] playersDisplayColor = new Color[2];

  void Awake()
  {
    // An enum's GetHashCode is its underlying value here, so black is 0 and white is 1.
    playersDisplayColor[PlayerColor.white.GetHashCode()] = whitePlayerColor;
    playersDisplayColor[PlayerColor.black.GetHashCode()] = blackPlayerColor;
  }

  public static Color PlayerDisplayColor(PlayerColor playerColor)
  { return playersDisplayColor[playerColor.GetHashCode()]; }
}
