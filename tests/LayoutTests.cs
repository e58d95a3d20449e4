/*
 * Checks how the rectangle classes turn fractions of the screen into pixel rectangles. xUnit
 * builds a new instance for each test, so the constructor resets the static screen to 800 by 480
 * at 96 dpi and reinitializes DPIHandler before each one.
 */
using UnityEngine;
using Xunit;

/// <summary>GUI rectangles follow screen size, dpi and orientation.</summary>
public class LayoutTests
{
    public LayoutTests() { Host.SetScreen(800, 480, 96, ScreenOrientation.Landscape); DPIHandler.Initialize(); }

    [Fact]
    public void AnchorsPlaceTheRectangleAroundItsRelativePoint()
    {
        Rect centred = new FlexibleRect(0.5f, 0.5f, 0.25f, 0.5f).GetScreenRect();
        // 0.25 of 800 is 200 wide and 0.5 of 480 is 240 high; centred on 400, 240, the rectangle
        // starts at 300, 120.
        Assert.Equal(new Rect(300, 120, 200, 240), centred);
        Rect lowerRight = new FixedAspectRect(1f, 1f, 0.1f, 0.05f, int.MaxValue, TextAnchor.LowerRight).GetScreenRect();
        // Both sizes are fractions of 800, 80 and 40, and the lower-right anchor at 800, 480 gives
        // 720, 440.
        Assert.Equal(new Rect(720, 440, 80, 40), lowerRight);
    }

    [Fact]
    public void PixelMaximaScaleWithDpiAndBoundedRectsClampToTheScreen()
    {
        Host.SetScreen(1600, 960, 192, ScreenOrientation.Landscape);
        DPIHandler.Initialize();
        // At 192 dpi the 30 px limit doubles to 60, well below the 800 that half the width would
        // give.
        Assert.Equal(60, new FixedAspectRect(0f, 0f, 0.5f, 0.5f, 30, TextAnchor.UpperLeft).GetScreenRect().width);
        Assert.Equal(32, DPIHandler.ScaledFontSize(16));

        Host.SetScreen(480, 800, 96, ScreenOrientation.Portrait);
        DPIHandler.Initialize();
        FixedAspectBoundedRect bounded = new FixedAspectBoundedRect(0.5f, 0.5f, 0.8f, 0.2f, 0.9f);
        // 432 is 0.9 of the 480 px portrait width.
        Assert.Equal(432, bounded.GetScreenRect().width);
        Assert.True(bounded.IsBelowDefaultWidth());
    }

    [Fact]
    public void DualOrientationRectFollowsTheOrientation()
    {
        DualOrientationRect rect = new DualOrientationRect(new FlexibleRect(0f, 0f, 0.5f, 0.5f, int.MaxValue, int.MaxValue, TextAnchor.UpperLeft),
            new FixedAspectBoundedRect(0f, 0f, 1f, 0.1f, 0.5f, 1f, int.MaxValue, TextAnchor.UpperLeft));
        Assert.Equal(400, rect.GetScreenRect().width);
        Assert.False(rect.IsBelowDefaultWidth());
        Host.SetScreen(480, 800, 96, ScreenOrientation.Portrait);
        Assert.Equal(240, rect.GetScreenRect().width);
        Assert.True(rect.IsBelowDefaultWidth());
    }
}
