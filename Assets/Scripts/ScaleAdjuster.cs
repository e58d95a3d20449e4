/*
 * Receives ScaleLayout from PieceTextureInitializer through SendMessageUpwards and shifts the
 * player name and the info elements by that growth, mirroring x for a right-sided panel.
 */
using UnityEngine;

public class ScaleAdjuster : MonoBehaviour
{
    public bool isRightSided;

    private int offsetAdjustment = -1;

    private void ScaleLayout(int offsetAdjustment) {
        // A repeat of the last value is ignored; distinct values accumulate, since LayoutSettings
        // adds each offset to the stored one.
        if ( this.offsetAdjustment == offsetAdjustment ) {
            return;
        }
        this.offsetAdjustment = offsetAdjustment;

        transform.FindChild("Player Name").GetComponent<LayoutSettings>().AdjustPortraitYOffset(offsetAdjustment);
        int xOffsetTexture = isRightSided ? -offsetAdjustment : 0;
        // For 96 px, a left panel moves the counts by 48 and the textures by 0 in landscape, and
        // in portrait moves the king count by 144 and the king texture by 96. A right panel uses
        // -48 for the counts, -144 for the portrait king count, -96 for the textures and -192 for
        // the portrait king texture.
        int xOffsetCount = (isRightSided ? -1 : 1) * offsetAdjustment / 2;

        transform.FindChild("Info/King Pieces Count").GetComponent<LayoutSettings>().AdjustLandscapeOffset(xOffsetCount, 0);
        transform.FindChild("Info/King Piece Texture").GetComponent<LayoutSettings>().AdjustLandscapeOffset(xOffsetTexture, 0);
        transform.FindChild("Info/Simple Pieces Count").GetComponent<LayoutSettings>().AdjustLandscapeOffset(xOffsetCount, offsetAdjustment);
        transform.FindChild("Info/Simple Piece Texture").GetComponent<LayoutSettings>().AdjustLandscapeOffset(xOffsetTexture, offsetAdjustment);

        int xOffsetKingTexture = isRightSided ? -offsetAdjustment * 2 : offsetAdjustment;

        transform.FindChild("Info/King Pieces Count").GetComponent<LayoutSettings>().AdjustPortraitOffset(xOffsetCount*3, 0);
        transform.FindChild("Info/King Piece Texture").GetComponent<LayoutSettings>().AdjustPortraitOffset(xOffsetKingTexture, 0);
        transform.FindChild("Info/Simple Pieces Count").GetComponent<LayoutSettings>().AdjustPortraitOffset(xOffsetCount, 0);
        transform.FindChild("Info/Simple Piece Texture").GetComponent<LayoutSettings>().AdjustPortraitOffset(xOffsetTexture, 0);
    }
}
