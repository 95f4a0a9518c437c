/*
 * Checks first-person walking, running, jumping, the ladder, the crate, the doors and the scene
 * loads into the governor's room and back by sending key, mouse and click lines. Distances and
 * heights are read from object transforms after timed waits. They imply a walking speed of about
 * five units per second, a ground height of one and a climbing speed of three units per second.
 * Faking a fresh Player inside a fact restarts the example so one door can be tried under
 * different conditions.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class WalkingTests : TourTest
    {
        FirstPersonController Walker { get { return Get<FirstPersonController>("Player"); } }

        [Fact]
        public void WalkingMovesJumpsLooksAndEscapeBringsTheMenuBack()
        {
            // Walk shows the player, hides the menu panel, and locks and hides the cursor.
            Run("click Explore", "click Walk");
            Assert.True(Active("Player"));
            Assert.False(Active("GameCanvas/Menu"));
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
            Assert.False(Cursor.visible);

            Run("down W", "wait 1", "up W");
            // One second holding W should cover about five units along z while staying at ground
            // height.
            Assert.InRange(Position("Player").z, 4.5f, 5.5f);
            Assert.Equal(1f, Position("Player").y, 2);
            Assert.StartsWith("footstep", Get<AudioSource>("Player").lastPlayed.name);

            Run("press Space");
            Assert.True(Position("Player").y > 1.05f);
            Assert.Equal("jump", Get<AudioSource>("Player").lastPlayed.name);
            Run("wait 1");
            Assert.Equal(1f, Position("Player").y, 2);
            Assert.Equal("land", Get<AudioSource>("Player").lastPlayed.name);

            // Twenty mouse units turn the player about forty degrees.
            Run("mouse 20 0");
            Assert.InRange(Yaw("Player"), 39f, 41f);
            // T toggles the walker's tobiiMode flag.
            Run("press T");
            Assert.True(Walker.tobiiMode);
            Run("press Escape");
            Assert.True(Get<MainMenu>("GameCanvas").visible);
            Assert.False(Active("Player"));
        }

        [Fact]
        public void RunningGoesFurtherAndKicksTheFieldOfViewUntilWalkingAgain()
        {
            Run("click Explore", "click Walk", "down W", "wait 0.5", "down LeftShift", "wait 1");
            // Half a second of walking covers about 2.5 units, which leaves roughly 9 to 10.5
            // units for the running second. The field of view widens past 61 while running.
            Assert.InRange(Position("Player").z, 11.5f, 13f);
            Assert.True(Get<Camera>("PlayerCamera").fieldOfView > 61f);
            Run("up LeftShift", "wait 1.5", "up W");
            // After 1.5 seconds of walking again, the field of view has settled back at 60.
            Assert.Equal(60f, Get<Camera>("PlayerCamera").fieldOfView, 2);
        }

        [Fact]
        public void WalkingIntoTheLooseCratePushesIt()
        {
            // Backing into the crate for one second pushes it past z −3.3, while the player stays
            // at least 0.9 units in front of it.
            Run("click Explore", "click Walk", "down S", "wait 1", "up S");
            Assert.True(Position("Crate").z < -3.3f);
            Assert.True(Position("Player").z > Position("Crate").z + 0.9f);
        }

        [Fact]
        public void LadderClimbsThreeUnitsASecondUntilThePlayerLeaves()
        {
            // Turning −45 degrees and walking reaches the ladder within 0.8 seconds.
            Run("click Explore", "click Walk", "mouse -45 0", "down W", "wait 0.8");
            Assert.True(Walker.m_Climbing);
            float y = Position("Player").y;
            Run("wait 0.5");
            // Half a second of climbing should gain about 1.5 units, which is three units per
            // second.
            Assert.InRange(Position("Player").y - y, 1.4f, 1.6f);

            // Stepping back off the ladder ends the climb, and the player drops back to ground
            // height within a second.
            Run("up W", "down S", "wait 0.4", "up S");
            Assert.False(Walker.m_Climbing);
            Run("wait 1");
            Assert.Equal(1f, Position("Player").y, 2);
        }

        [Fact]
        public void AClimbEndsOverTheTopAndFallingBackInDoesNotClimb()
        {
            // Four seconds of walking up leaves the player off the ladder, at ground height, and
            // between x −3.6 and −2.5.
            Run("click Explore", "click Walk", "mouse -45 0", "down W", "wait 4");
            Assert.False(Walker.m_Climbing);
            Assert.Equal(1f, Position("Player").y, 2);
            Assert.InRange(Position("Player").x, -3.6f, -2.5f);
        }

        [Fact]
        public void Fire1SwingsTheDoorOpenWithItsSoundAndShutAgain()
        {
            // Facing the door and pressing Fire1 swings it to yaw 270. The creak plays at a pitch
            // between 0.9 and 1.2.
            Run("click Explore", "click Walk", "mouse 45 0", "press Fire1", "wait 1");
            Assert.Equal(270f, Yaw("Door"), 1);
            AudioSource sound = Get<AudioSource>("Door/Audio");
            Assert.Equal("door creak", sound.lastPlayed.name);
            Assert.InRange(sound.pitch, 0.9f, 1.2f);

            // The press made during the closing swing plays no third sound, and the door still
            // ends shut.
            Run("press Fire1", "wait 0.3", "press Fire1", "wait 1");
            Assert.True(Vector3.Angle(Find("Door").transform.forward, Vector3.forward) < 1f);
            Assert.Equal(2, sound.playCount);
        }

        [Fact]
        public void DoorsTurnTheOtherWayInvertedAndNotFromAfarOrOffTheirLayer()
        {
            // With InverseRotation set, the door opens to yaw 90 instead of 270.
            Get<Door>("Door").InverseRotation = true;
            Run("click Explore", "click Walk", "mouse 45 0", "press Fire1", "wait 1");
            Assert.Equal(90f, Yaw("Door"), 1);

            player = new Example.Player();
            // After half a second of backing away, Fire1 no longer reaches the door.
            Run("click Explore", "click Walk", "mouse 45 0", "down S", "wait 0.5", "up S", "press Fire1", "wait 1");
            Assert.Equal(0f, Yaw("Door"), 1);

            player = new Example.Player();
            // Moving the door panel to layer 0 stops Fire1 from opening it.
            Find("Door/Panel").layer = 0;
            Run("click Explore", "click Walk", "mouse 45 0", "press Fire1", "wait 1");
            Assert.Equal(0f, Yaw("Door"), 1);
        }

        [Fact]
        public void GovDoorFadesIntoTheGovernorsRoomAndItsDoorLeadsBack()
        {
            Run("click Explore", "click Walk", "mouse 90 0", "press Fire1", "wait 0.5");
            // Half a second into the load, the overlay has faded partway in.
            Assert.InRange(Get<RawImage>("LoadCanvas/Overlay").color.a, 0.4f, 0.7f);
            Run("wait 0.6");
            // The governor's room, at build index 1, is active about 1.1 seconds after the press.
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            Run("wait 0.1");
            Assert.True(Active("Player"));
            Assert.False(Get<MainMenu>("GameCanvas").visible);
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

            // Fire1 on the room's door loads build index 0 within 1.2 seconds and shows the menu.
            Run("press Fire1", "wait 1.2");
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
            Assert.True(Get<MainMenu>("GameCanvas").visible);
        }

        [Fact]
        public void GovRoomButtonLoadsTooButNotABadIndexNorDuringALoad()
        {
            SceneLoader loader = Get<SceneLoader>("LoadCanvas");
            // Both indexes are rejected, so index 0 stays loaded with its menu panel.
            loader.LoadLevel(2);
            loader.LoadLevel(-1);
            Run("wait 1.5");
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
            Assert.True(Active("Menu/Panel"));

            Run("click Explore", "click GovRoom");
            // A LoadLevel call made while the GovRoom load is still running is ignored.
            loader.LoadLevel(0);
            Run("wait 1.2");
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

            // Inside the room, the minimap toggle, Escape and the Controls page still work.
            // Walking then locks the cursor again and makes PlayerCamera the main camera.
            Run("wait 0.3", "press MiniMapToggle", "press Escape", "click Controls");
            Assert.True(Get<MainMenu>("GameCanvas").visible && Active("Menu/Controls"));
            Run("press Escape", "click Explore", "click Walk");
            Assert.True(Active("Player"));
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
            Assert.False(Cursor.visible);
            Assert.Equal("PlayerCamera", Camera.main.name);
        }
    }
}
