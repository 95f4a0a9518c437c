/*
 * Drives the tour, pause, title, information-panel and visit features through scripted command
 * lines, then checks scene objects by path. Each fact starts a new player from the base fixture
 * and reads live component state after the frames that each command runs. Timings in the asserts
 * pin down speeds and fade lengths: titles reach about half alpha after one second and full after
 * two, and the tour camera covers about two units each half second.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class TourTests : TourTest
    {
        /// <summary>
        /// Looked up again on every read, so it always reflects the object currently found at that
        /// path.
        /// </summary>
        TourCameraManager Tour { get { return Get<TourCameraManager>("Tour Camera"); } }
        float TitleAlpha { get { return Get<CanvasGroup>("Title Panel").alpha; } }

        [Fact]
        public void TourMovesThroughItsCheckpointsWithTitlesAndEndsOnTheMenu()
        {
            // The opening wait before Explore lets the menu settle. The first checkpoint title is
            // expected as soon as the tour starts.
            Run("wait 1", "click Explore", "click Tour");
            Assert.True(Active("Tour Camera") && Active("PauseTourButton"));
            Assert.False(Get<MainMenu>("GameCanvas").visible);
            Assert.Equal("Gate", Get<Text>("Title Panel/Title").text);
            Run("wait 1");
            // Halfway through a roughly two-second fade-in, so alpha should be close to 0.5.
            Assert.InRange(TitleAlpha, 0.45f, 0.55f);
            Assert.InRange(Position("Tour Camera").z, 3.8f, 4.2f);
            Run("wait 1");
            Assert.InRange(TitleAlpha, 0.95f, 1f);
            // After the hold and fade-out the title is fully transparent and the camera sits
            // exactly on the gate checkpoint.
            Run("wait 2.5");
            Assert.Equal(0f, TitleAlpha);
            Assert.False(Tour.isFadingIn);
            Assert.True(Position("Tour Camera") == Position("Gate Checkpoint"));

            // The camera first turns until it faces the next target within one degree. Only then
            // is its travel measured, over the half second that follows.
            Until(() => Vector3.Angle(Find("Tour Camera").transform.forward, Position("Gate Tower") - Position("Tour Camera")) < 1f, 5f);
            Run("wait 0.5");
            Vector3 from = Position("Tour Camera");
            Run("wait 0.5");
            // Two units in half a second, compared to one decimal place.
            Assert.Equal(2f, Vector3.Distance(from, Position("Tour Camera")), 1);
            Assert.Equal("Courtyard", Get<Text>("Title Panel/Title").text);

            // The tour clears its running flag when it stops at the last checkpoint, which must
            // happen within six seconds.
            Until(() => !Tour.startTour, 6f);
            Assert.True(Position("Tour Camera") == Position("Hall Checkpoint"));
            Assert.True(Get<MainMenu>("GameCanvas").visible);
            // Starting the tour again does not snap the camera back to the gate. One second later
            // it is still 18 to 20 units away from it.
            Run("wait 2", "click Tour", "wait 1");
            Assert.InRange(Vector3.Distance(Position("Tour Camera"), Position("Gate Checkpoint")), 18f, 20f);
        }

        [Fact]
        public void PauseStopsTheCameraForFreeLookAndEscapePausesIntoTheMenu()
        {
            // Pausing one second in leaves the tour camera still and hands the view to free look.
            Run("click Explore", "click Tour", "wait 1", "click PauseTourButton");
            Vector3 paused = Position("Tour Camera");
            Assert.Equal("play", Get<Image>("PauseTourButton").sprite.name);
            Assert.True(Get<ControlCam>("Tour Camera").enabled);
            float yaw = Yaw("Tour Camera");
            // Ten mouse units of drag while paused should add twenty degrees of yaw, with no
            // change in position.
            Run("down Mouse0", "mouse 10 0", "up Mouse0", "wait 1");
            Assert.True(paused == Position("Tour Camera"));
            Assert.Equal(yaw + 20f, Yaw("Tour Camera"), 1);
            Run("click PauseTourButton", "wait 0.5");
            Assert.Equal("pause", Get<Image>("PauseTourButton").sprite.name);
            // Resuming for half a second should move the camera about two units further along z.
            Assert.InRange(Position("Tour Camera").z - paused.z, 1.8f, 2.2f);

            // Escape brings the menu back, deactivates the tour camera and hides the title.
            // Choosing Tour again resumes within one unit of where the camera left off.
            Run("press Escape");
            Assert.True(Get<MainMenu>("GameCanvas").visible);
            Assert.False(Active("Tour Camera"));
            Assert.Equal(0f, TitleAlpha);
            Vector3 left = Position("Tour Camera");
            Run("click Tour", "wait 0.1");
            Assert.True(Active("Tour Camera"));
            Assert.InRange(Vector3.Distance(left, Position("Tour Camera")), 0f, 1f);
        }

        [Fact]
        public void TitlesUseThe1729NamesAfterTourTime()
        {
            // TourTime switches the checkpoint titles to their alternate names. Each title must
            // give way to the next within the given timeout.
            Run("click Explore", "click TourTime", "click Tour");
            Assert.Equal("Castle Gate", Get<Text>("Title Panel/Title").text);
            Until(() => Get<Text>("Title Panel/Title").text != "Castle Gate", 10f);
            Assert.Equal("Captives' Courtyard", Get<Text>("Title Panel/Title").text);
            Until(() => Get<Text>("Title Panel/Title").text != "Captives' Courtyard", 6f);
            Assert.Equal("Governor's Hall", Get<Text>("Title Panel/Title").text);
        }

        [Fact]
        public void EachZonesInformationTakesOverTheTimersFadesInHoldsFadesOutAndIsNotRepeated()
        {
            // The panel image and its text are read directly, so enabled state and alpha can be
            // checked separately.
            Image image = Get<Image>("Information Panel");
            TextMeshProUGUI text = Get<TextMeshProUGUI>("InformationText");
            Run("click Explore", "click Tour", "wait 1");
            Assert.False(image.enabled);
            // The panel stays disabled for the first second and must be shown within two more.
            Until(() => image.enabled, 2f);
            Assert.True(text.enabled);
            Assert.Equal(TextDefinitions.ElminaTextDictionary["ENTRANCE_INFO"], text.text);
            Until(() => text.text == TextDefinitions.ElminaTextDictionary["COURTYARD_INFO"], 10f);
            // After 1.6 seconds in the courtyard both the image and the text are fully opaque.
            Run("wait 1.6");
            Assert.Equal(new[] { 1f, 1f }, new[] { image.color.a, text.color.a });

            // Back from the menu the camera enters the courtyard again.
            Run("press Escape", "click Tour", "wait 12.3");
            // Still fully opaque 12.3 seconds after resuming, and fully faded 2.7 seconds later.
            Assert.Equal(1f, image.color.a);
            Run("wait 2.7");
            Assert.Equal(new[] { 0f, 0f }, new[] { image.color.a, text.color.a });
        }

        [Fact]
        public void VisitShowsTheViewpointWithItsInfoAndDragToLook()
        {
            // Picking a viewpoint enables its camera and free look, makes that camera the main
            // one, and hides the menu.
            Run("click Visit", "click Courtyard");
            Assert.True(Get<Camera>("Courtyard Camera").enabled && Get<ControlCam>("Courtyard Camera").enabled);
            Assert.Same(Get<Camera>("Courtyard Camera"), Camera.main);
            Assert.False(Get<MainMenu>("GameCanvas").visible);
            Assert.True(Active("VisitUIElementsPanel"));
            TextMeshProUGUI info = Get<TextMeshProUGUI>("InfoText");
            Assert.Equal(TextDefinitions.ElminaTextDictionary["COURTYARD_INFO"], info.text);
            Assert.True(info.textInfo.lineCount > 1);
            // The box height is 70 plus one font size per rendered line, so it grows with
            // multi-line text.
            Assert.Equal(70f + info.fontSize * info.textInfo.lineCount, Get<LayoutElement>("DynamicTextBox").preferredHeight);

            Run("down Mouse0", "mouse 10 5");
            // The cursor is locked only while the drag is held.
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
            Run("up Mouse0", "wait 0.1");
            // A drag of (10, 5) gives yaw 20 and pitch 350: twice the mouse delta, with the
            // vertical axis turning the view upward as a negative pitch.
            Assert.Equal(20f, Yaw("Courtyard Camera"), 1);
            Assert.Equal(350f, Find("Courtyard Camera").transform.eulerAngles.x, 1);
            // While the pointer hovers over the UI, a drag leaves the yaw unchanged.
            Run("hover on", "wait 0.1", "down Mouse0", "mouse 10 5", "up Mouse0", "hover off");
            Assert.Equal(20f, Yaw("Courtyard Camera"), 1);
        }

        [Fact]
        public void VisitMenuContinuesLerpsTheChapelTogglesInfoAndReturns()
        {
            // Escape during a visit turns off both the viewpoint camera and its free look and
            // hides the visit panel. ContinueVisit turns them back on.
            Run("click Visit", "click Courtyard", "press Escape");
            MainMenu menu = Get<MainMenu>("GameCanvas");
            Assert.False(menu.VisitEnabled);
            Assert.False(Get<Camera>("Courtyard Camera").enabled || Get<ControlCam>("Courtyard Camera").enabled);
            Assert.False(Active("VisitUIElementsPanel"));
            Run("click ContinueVisit");
            Assert.True(menu.VisitEnabled && Get<Camera>("Courtyard Camera").enabled);

            Vector3 start = Position("Chapel Camera");
            // The distance is sampled twice, half a second apart, to show the chapel camera is
            // still closing in.
            Run("press Escape", "click Chapel", "wait 0.5");
            float far = Vector3.Distance(Position("Chapel Camera"), Position("Chapel Viewpoint"));
            Run("wait 0.5");
            Assert.True(Vector3.Distance(Position("Chapel Camera"), Position("Chapel Viewpoint")) < far);
            // The camera stays on the straight line from its start point to the viewpoint, within
            // half a degree.
            Assert.True(Vector3.Angle(Position("Chapel Viewpoint") - Position("Chapel Camera"), Position("Chapel Viewpoint") - start) < 0.5f);
            Assert.Equal(TextDefinitions.ElminaTextDictionary["CHAPEL_INFO"], Get<TextMeshProUGUI>("InfoText").text);

            // ToggleInfo hides the text box and its text together, and a second click shows both
            // again.
            Run("click ToggleInfo");
            Assert.False(Get<Image>("DynamicTextBox").enabled || Get<TextMeshProUGUI>("InfoText").enabled);
            Run("click ToggleInfo");
            Assert.True(Get<Image>("DynamicTextBox").enabled && Get<TextMeshProUGUI>("InfoText").enabled);

            // Returning leaves every visit camera and visit panel off and gives the main view back
            // to the menu camera.
            Run("press Escape", "click VisitReturn");
            foreach (string camera in new[] { "Courtyard Camera", "Chapel Camera" })
            {
                Assert.False(Get<Camera>(camera).enabled || Get<ControlCam>(camera).enabled);
            }
            Assert.False(Active("Visit Panel") || Active("Visit Background Panel") || Active("Visit Foreground Panel"));
            Assert.Same(Get<Camera>("Menu Camera"), Camera.main);
        }
    }
}
