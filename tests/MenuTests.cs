/*
 * Drives the main menu before the tour starts. It covers the idle menu state with a free cursor
 * and the turning menu camera, and the Controls panel opening over the Explore buttons. It also
 * covers Escape, which closes an open panel first and otherwise quits, and Instructions, which
 * stretches the background and stops Escape from quitting.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MenuTests : TourTest
    {
        [Fact]
        public void MenuTurnsOpensControlsOverThePanelAndEscapeQuits()
        {
            Run("wait 5");
            Assert.True(Get<MainMenu>("GameCanvas").visible);
            Assert.False(Active("Player"));
            Assert.Equal(CursorLockMode.None, Cursor.lockState);
            Assert.True(Cursor.visible);
            // After 5 seconds the menu camera's yaw is near 40 degrees. The one-degree margin
            // allows for frame stepping.
            Assert.InRange(Yaw("MenuCamCenter"), 39f, 41f);

            Run("click Explore", "click Controls");
            Assert.True(Active("Menu/Controls"));
            Assert.False(Active("Explore Panel/Buttons"));
            // The first Escape only closes Controls. The second one quits, so Run returns false
            // and the quit message appears in the output.
            Run("press Escape");
            Assert.False(Active("Menu/Controls"));
            Assert.True(Active("Explore Panel/Buttons"));

            Assert.False(Run("press Escape"));
            Assert.Contains("APPLICATION QUIT", Output);
        }

        [Fact]
        public void ControlsCloseOnALaterClickOnly()
        {
            Run("click Controls");
            Assert.True(Active("Menu/Controls"));
            // The click that opens Controls does not also close it; only a later Mouse0 press
            // does.
            Run("press Mouse0");
            Assert.False(Active("Menu/Controls"));
        }

        [Fact]
        public void InstructionsStretchTheBackgroundAndEscapeNoLongerQuits()
        {
            Run("wait 0.1");
            var background = (RectTransform)Find("Panel/Background").transform;
            // Before Instructions, the background spans 0.26 to 0.74 of the width. Instructions
            // then stretches it to the full anchor range of 0 to 1.
            Assert.Equal(0.26f, background.anchorMin.x, 3);
            Assert.Equal(0.74f, background.anchorMax.x, 3);

            Run("click Instructions");
            Assert.False(Active("Panel/Buttons"));
            Assert.Equal(new[] { 0f, 0f, 1f, 1f }, new[] { background.anchorMin.x, background.anchorMin.y, background.anchorMax.x, background.anchorMax.y });
            Assert.True(Run("press Escape"));
            Assert.DoesNotContain("APPLICATION QUIT", Output);
        }
    }
}
