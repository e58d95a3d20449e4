/*
 * Keeps a landscape and a portrait placement for a GUIText or GUITexture object, each a transform
 * y coordinate plus a pixel offset. The Adjust methods add to the stored offsets, called from
 * GameSceneGUI through SendMessage and from ScaleAdjuster, and reapply the layout only when the
 * screen orientation matches. SetLandscapeYCoord and AdjustYOffset only store values.
 */
using UnityEngine;

public class LayoutSettings : MonoBehaviour
{
    public float LandscapeYCoord;
    public int LandscapeXOffset;
    public int LandscapeYOffset;
    public float PortraitYCoord;
    public int PortraitXOffset;
    public int PortraitYOffset;

    private void SetLandscapeLayout() {
        // Translating by the difference sets y to the target: moving from 0.2 to a coordinate of
        // 0.9 translates by 0.7.
        this.transform.Translate(0, LandscapeYCoord - this.transform.localPosition.y, 0);

        // A GUIText takes precedence; a GUITexture keeps its size and only moves the origin of its
        // inset.
        if (this.GetComponent<GUIText>() != null) {
            this.GetComponent<GUIText>().pixelOffset = new Vector2(LandscapeXOffset, LandscapeYOffset);
        }
        else if (this.GetComponent<GUITexture>() != null) {
            var rect = this.GetComponent<GUITexture>().pixelInset;
            this.GetComponent<GUITexture>().pixelInset = new Rect(LandscapeXOffset, LandscapeYOffset, rect.width, rect.height);
        }
    }

    private void SetPortraitLayout() {
        this.transform.Translate(0, PortraitYCoord - this.transform.localPosition.y, 0);

        if (this.GetComponent<GUIText>() != null) {
            this.GetComponent<GUIText>().pixelOffset = new Vector2(PortraitXOffset, PortraitYOffset);
        }
        else if (this.GetComponent<GUITexture>() != null) {
            var rect = this.GetComponent<GUITexture>().pixelInset;
            this.GetComponent<GUITexture>().pixelInset = new Rect(PortraitXOffset, PortraitYOffset, rect.width, rect.height);
        }
    }

    public void AdjustLandscapeOffset(int offsetX, int offsetY) {
        LandscapeXOffset += offsetX;
        LandscapeYOffset += offsetY;

        // Only an exact Landscape value reapplies the layout; otherwise the new offset waits for
        // the next layout call.
        if ( Screen.orientation.Equals(ScreenOrientation.Landscape) ) {
            SetLandscapeLayout();
        }
    }

    public void AdjustPortraitOffset(int offsetX, int offsetY) {
        PortraitXOffset += offsetX;
        PortraitYOffset += offsetY;

        if ( Screen.orientation.Equals(ScreenOrientation.Portrait) ) {
            SetPortraitLayout();
        }
    }

    public void AdjustPortraitYOffset(int offset) {
        PortraitYOffset += offset;

        if ( Screen.orientation.Equals(ScreenOrientation.Portrait) ) {
            SetPortraitLayout();
        }
    }

    public void SetLandscapeYCoord(float yCoord) {
        LandscapeYCoord = yCoord;
    }

    public void AdjustYOffset(int offset) {
        LandscapeYOffset += offset;
        PortraitYOffset += offset;
    }
}
