/*
 * Checks the tour's maps by feeding scripted input through Run and then reading named scene
 * objects. It covers the minimap camera and tracker arrow that follow the player, the three
 * per-floor map renderers, and the floor triggers and buttons. It also covers the objective arrow
 * held in front of the player camera, and the hall zone's light, label and fading signs. Tests
 * that need the player moving first click Explore and Walk. They then compare positions, active
 * flags and texts after fixed waits.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MapTests : TourTest
    {
        /// <summary>
        /// Gives the floor-button test direct access to the follow script on the minimap camera,
        /// whose currentFloor() it reads.
        /// </summary>
        Scripts_MapFollowScript Minimap { get { return Get<Scripts_MapFollowScript>("Minimap Camera"); } }

        /// <summary>
        /// Returns the enabled flags of the Floor 1, 2 and 3 map renderers under the given camera,
        /// in that order. For example, {false, true, false} means only floor 2 is drawn.
        /// </summary>
        static bool[] Maps(string camera)
        {
            return new[] { 1, 2, 3 }.Select(f => Get<MeshRenderer>(camera + "/Floor " + f + " Map").enabled).ToArray();
        }

        [Fact]
        public void MinimapFollowsThePlayerAndShowsItsFloorAndZone()
        {
            // The turn and the 3.6 second walk must end where the checks below expect floor 2 and
            // the Courtyard zone.
            Run("click Explore", "click Walk", "mouse 2 0", "down W", "wait 3.6", "up W");
            Vector3 player = Position("Player");
            // The minimap camera must copy the player's x and z exactly while staying at height
            // 50. Comparing arrays reports all three coordinates in one failure.
            Assert.Equal(new[] { player.x, 50f, player.z }, new[] { Position("Minimap Camera").x, Position("Minimap Camera").y, Position("Minimap Camera").z });
            Assert.Equal(new[] { player.x, player.z }, new[] { Position("Tracker Arrow").x, Position("Tracker Arrow").z });
            // Comparing where the up axis points, not the quaternions themselves, checks only the
            // orientation: pitched by -180 and turned by the player's yaw.
            Assert.True(Find("Tracker Arrow").transform.rotation * Vector3.up == Quaternion.Euler(-180f, Yaw("Player"), 0f) * Vector3.up);

            // A single regex match means the floor message is logged once on entering, not on
            // every frame spent inside the trigger.
            Assert.Single(Regex.Matches(Output, "Currently on floor 2"));
            Assert.Equal(new[] { false, true, false }, Maps("Minimap Camera"));
            Assert.Equal(new[] { false, true, false }, Maps("Main Map Camera"));
            Assert.Equal(2, Get<ObjectiveArrow>("Objective Arrow").currentFloor);
            Assert.Equal("Courtyard", Get<Text>("ScrollImage/ZoneText").text);

            // The toggle hides the minimap and the zone banner together, and a second press brings
            // the banner back.
            Run("press MiniMapToggle");
            Assert.False(Active("GameCanvas/Minimap"));
            Assert.False(Find("ScrollImage").activeSelf);
            Run("press MiniMapToggle");
            Assert.True(Active("ScrollImage"));
        }

        [Fact]
        public void FloorTriggerActsOnceAndTheButtonsStayWithinThreeFloors()
        {
            // Backing up for 1 second after the forward walk must not log floor 2 a second time.
            Run("click Explore", "click Walk", "down W", "wait 3", "up W", "down S", "wait 1", "up S");
            Assert.Single(Regex.Matches(Output, "Currently on floor 2"));
            // A crate moved into the floor 3 trigger must leave the objective floor at 2, so the
            // trigger reacts only to the player.
            Find("Crate").transform.position = Position("Floor 3 Trigger");
            Run("wait 0.1");
            Assert.Equal(2, Get<ObjectiveArrow>("Objective Arrow").currentFloor);
            Run("click FloorUp");
            Assert.Equal(3, Minimap.currentFloor());
            // A second FloorUp from floor 3 keeps floor 3 drawn, and below, three FloorDown
            // presses stop at floor 1. This holds the floor range at 1 to 3.
            Run("click FloorUp");
            Assert.Equal(new[] { false, false, true }, Maps("Main Map Camera"));
            Run("click FloorDown", "click FloorDown", "click FloorDown");
            Assert.Equal(1, Minimap.currentFloor());
            Assert.Equal(new[] { true, false, false }, Maps("Minimap Camera"));
        }

        [Fact]
        public void ObjectiveArrowFloatsBeforeTheCameraTowardTheNearestWaypoint()
        {
            Run("click Explore", "click Walk", "wait 3");
            Camera camera = Get<Camera>("PlayerCamera");
            Transform arrow = Find("Objective Arrow").transform;
            // The arrow sits at the top-centre of the view (viewport 0.5, 0.85), 1.5 units in
            // front of the camera.
            Assert.True(arrow.position == camera.ViewportToWorldPoint(new Vector3(0.5f, 0.85f, 1.5f)));
            Assert.Equal(1.5f, Vector3.Dot(arrow.position - camera.transform.position, camera.transform.forward), 3);
            Assert.Equal("Waypoint 1.0", Get<ObjectiveArrow>("Objective Arrow").currentObjective.name);
            // The arrow's forward must lie within 2 degrees of the direction from the waypoint to
            // the arrow, so it points away from the waypoint's position.
            Assert.True(Vector3.Angle(arrow.forward, arrow.position - Position("Waypoint 1.0")) < 2f);

            // O opens the objective menu and big map, hides the minimap image and frees the
            // cursor. A second press undoes all of this and locks the cursor again.
            Run("press O");
            Assert.True(Active("ObjectiveMenuPanel") && Active("Big Map") && !Active("Minimap Image"));
            Assert.Equal(CursorLockMode.None, Cursor.lockState);
            Assert.True(Cursor.visible);
            Run("press O");
            Assert.True(!Active("ObjectiveMenuPanel") && !Active("Big Map") && Active("Minimap Image"));
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        }

        [Fact]
        public void ArrowKeepsItsObjectiveOffTheFloorsAndShowsOnlyWithOne()
        {
            ObjectiveArrow arrow = Get<ObjectiveArrow>("Objective Arrow");
            // Floors are set directly without entering the tour. Floor 3 picks Waypoint 3.0, while
            // floor 4 leaves a hand-set objective unchanged.
            arrow.currentFloor = 3;
            Run("wait 0.1");
            Assert.Equal("Waypoint 3.0", arrow.currentObjective.name);
            arrow.currentFloor = 4;
            arrow.currentObjective = Find("Waypoint 2.0");
            Run("wait 0.1");
            Assert.Equal("Waypoint 2.0", arrow.currentObjective.name);

            Run("click Explore", "click Walk", "wait 0.1");
            Assert.True(Active("Objective Arrow"));
            // The arrow stays shown only while the player's ObjectiveArrowActivate holds an
            // objective. Clearing it hides the arrow within 0.1 seconds.
            Get<ObjectiveArrowActivate>("Player").currentObjective = null;
            Run("wait 0.1");
            Assert.False(Active("Objective Arrow"));
        }

        [Fact]
        public void HallZoneLightsDrawsItsDescriptionAndFadesItsSign()
        {
            // 5.4 seconds of walking carries the player into the hall zone. The sign's alpha is
            // then sampled twice, 0.2 seconds apart, to show it rising.
            Run("click Explore", "click Walk", "down W", "wait 5.4", "up W");
            Assert.True(Get<Scripts_ZoneEntered>("Hall Zone").hasEntered);
            Assert.True(Active("Room Light"));
            Assert.Contains(GUI.labels, l => l.StartsWith("The governor's hall"));
            float inside = Get<Renderer>("Hall Sign").material.color.a;
            Run("wait 0.2");
            Assert.True(Get<Renderer>("Hall Sign").material.color.a > inside);

            // A further 1.2 seconds carries the player out again, which turns off the light and
            // label and makes the sign's alpha fall.
            Run("down W", "wait 1.2", "up W");
            Assert.False(Get<Scripts_ZoneEntered>("Hall Zone").hasEntered);
            Assert.False(Active("Room Light"));
            Assert.Empty(GUI.labels);
            float outside = Get<Renderer>("Hall Sign").material.color.a;
            Run("wait 0.2");
            Assert.True(Get<Renderer>("Hall Sign").material.color.a < outside);
            // The ranges allow a fade to overshoot slightly past 0 or 1.
            Assert.InRange(Get<Renderer>("Fading Button").material.color.a, -0.05f, 0.01f);
            Assert.InRange(Get<Renderer>("Showing Button").material.color.a, 0.99f, 1.05f);
        }
    }
}
