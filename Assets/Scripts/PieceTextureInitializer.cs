/*
 * At start, tints this GUITexture in the player's colour at 0.35 alpha, resizes its square inset,
 * then sends the growth in pixels upward as ScaleLayout.
 */
using UnityEngine;

public class PieceTextureInitializer : MonoBehaviour
{
    public PlayerColor player;

    private float transparency = 0.35f;
    private float[] resizeFactors = new float[] {0, 1, 1.25f, 1.5f, 2, 3, 4, 6, 8};

    // Use this for initialization
    void Start ()
    {
        Color playerColor = GameColors.PlayerDisplayColor(player);
        this.GetComponent<GUITexture>().color = new Color(playerColor.r, playerColor.g, playerColor.b, transparency);

        int resizeFactorsIndex = resizeFactors.Length - 1;
        float pixelWidth = this.GetComponent<GUITexture>().pixelInset.width;
        float threshold = (DPIHandler.SizeFactor <= 1f ? 1f : 1f / DPIHandler.SizeFactor) * (
                Mathf.Min(Screen.width , Screen.height) / 6 );
        // Picks the smallest factor whose size reaches the threshold, or 8 if none does; while the
        // threshold is positive, the leading 0 stops the loop at factor 1. With SizeFactor ≤ 1 and
        // a 720 px short side the threshold is 120, so a 32 px icon becomes 128 and sends 96.
        while ( resizeFactors[resizeFactorsIndex - 1] * pixelWidth >= threshold ) {
            resizeFactorsIndex--;
        }
        float newValue = pixelWidth * resizeFactors[resizeFactorsIndex];
        int offsetAdjustment = (int)(newValue - this.GetComponent<GUITexture>().pixelInset.width);

        this.GetComponent<GUITexture>().pixelInset = new Rect(
            this.GetComponent<GUITexture>().pixelInset.x, this.GetComponent<GUITexture>().pixelInset.y, newValue, newValue);
        SendMessageUpwards("ScaleLayout", offsetAdjustment);
    }
}
