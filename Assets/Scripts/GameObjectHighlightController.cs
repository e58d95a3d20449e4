/*
 * Highlights an object by setting its material colour halfway between highlightColor and the
 * colour cached in Start, and restores that cached colour when turned off.
 */
using UnityEngine;

public class GameObjectHighlightController : MonoBehaviour
{
    public Color highlightColor = new Color(1, 1, 1);

    private Color originalColor;

    void Start ()
    {
        originalColor = this.GetComponent<Renderer>().material.color;
    }

    public void TurnOn()
    {
        GetComponent<Renderer>().material.color = Color.Lerp(highlightColor, originalColor, 0.5f);
    }

    public void TurnOff()
    {
        GetComponent<Renderer>().material.color = originalColor;
    }
}
