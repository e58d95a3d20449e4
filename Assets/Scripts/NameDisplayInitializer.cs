/*
 * Fills this object's GUIText with the chosen player's name at start.
 */
using UnityEngine;

public class NameDisplayInitializer : MonoBehaviour
{
    public PlayerColor player;

    // Use this for initialization
    void Start ()
    {
        this.GetComponent<GUIText>().text = PlayerInfo.GetPlayerName(player);
    }
}
