/*
 * Saves a numbered PNG screenshot whenever F10 is released, counting up from zero for each
 * component.
 */
using UnityEngine;

public class ScreenshotCaptureController:MonoBehaviour {
    public string fileName = "screenshot";

    private int index = 0;

    void Update() {
        if(Input.GetKeyUp(KeyCode.F10)) {
            // Post-increment uses the old value first, so with the default name the first capture
            // is screenshot00.png.
            Application.CaptureScreenshot(fileName+IndexDisplay(index++)+".png");
        }
    }

    string IndexDisplay(int number) {
        // Pads only below 10: 3 gives "03", 12 gives "12", -5 gives "0-5".
        return number>=10?string.Empty+number:"0"+number;
    }
}
