/*
 * Checks time travel and the ghost effects. V and the Time button fade the LoadCanvas overlay,
 * swap the day meshes halfway and relabel the period, while TourTime swaps with no fade. G fades
 * ghost vision in and out. A spawner copies a ghost template, and the shadow figure and
 * NavMeshAgent guide follow their stops before fading. Checks are read at fixed waits, or with
 * Until up to a timeout.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class TimeAndGhostTests : TourTest
    {
        [Fact]
        public void VFadesToBlackSwapsThePeriodAndFadesBack()
        {
            Run("press V", "wait 1");
            // One second in, the overlay is about half opaque and the present-day meshes are still
            // shown. The swap to 1729 has happened by 2.1 seconds, and the overlay is clear again
            // by 3.9 seconds.
            Assert.InRange(Get<RawImage>("LoadCanvas/Overlay").color.a, 0.4f, 0.6f);
            Assert.True(Active("Meshes_cur_day"));
            Run("wait 1.1");
            Assert.True(Active("Meshes_old_day"));
            Assert.False(Active("Meshes_cur_day"));
            Assert.Equal("1729", Get<Text>("Time Label").text);
            Run("wait 1.8");
            Assert.Equal(0f, Get<RawImage>("LoadCanvas/Overlay").color.a);

            // A second V press 0.5 seconds into a fade gives just one swap overall, from 1729 back
            // to Present Day.
            Run("press V", "wait 0.5", "press V", "wait 4");
            Assert.True(Active("Meshes_cur_day"));
            Assert.Equal("Present Day", Get<Text>("Time Label").text);
        }

        [Fact]
        public void TimeButtonSwapsItsSpriteAndTourTimeSwitchesAtOnce()
        {
            Run("click Time", "wait 4");
            Assert.True(Active("Meshes_old_day"));
            // After each jump, the button's sprite shows the direction of the next one.
            Assert.Equal("forward in time", Get<Image>("Buttons/Time").sprite.name);
            Run("click Time", "wait 4");
            Assert.Equal("back in time", Get<Image>("Buttons/Time").sprite.name);

            // TourTime changes the period at once: the old meshes show while the overlay alpha
            // stays 0.
            Run("click TourTime");
            Assert.True(Active("Meshes_old_day"));
            Assert.Equal(0f, Get<RawImage>("LoadCanvas/Overlay").color.a);
            Assert.Equal("1729", Get<TourCameraManager>("Tour Camera").timePeriod);
        }

        [Fact]
        public void GFadesGhostVisionInWithParticlesAndOutAgain()
        {
            GhostVision vision = Get<GhostVision>("Ghost Vision");
            Run("press G", "wait 2.1");
            // After about 2 seconds the camera filter and the shadow material both reach alpha
            // 0.4, and both ghosts' particles are emitting. Pressing G again returns both alphas
            // to 0 and stops the particles.
            Assert.Equal(0.4f, Get<Image>("CameraFilter").color.a, 3);
            Assert.Equal(0.4f, vision.shadowMaterial.color.a, 3);
            Assert.True(Get<ParticleSystem>("Ghost 1/Particle System").emission.enabled);
            Assert.True(Get<ParticleSystem>("Ghost 2/Particle System").emission.enabled);

            Run("press G", "wait 5");
            Assert.Equal(0f, Get<Image>("CameraFilter").color.a);
            Assert.Equal(0f, vision.shadowMaterial.color.a);
            Assert.False(Get<ParticleSystem>("Ghost 1/Particle System").emission.enabled);
        }

        [Fact]
        public void SpawnerCopiesAGhostOnEverySecondInterval()
        {
            Transform ghosts = Find("Ghosts").transform;
            Material shadow = Get<GhostVision>("Ghost Vision").shadowMaterial;
            Run("wait 2.1");
            // Expected child counts: 2 at 2.1 seconds and 3 at 4.1 seconds. The count stays at 3
            // at 6.1 seconds and reaches 4 at 8.1 seconds once ghost vision is on.
            Assert.Equal(2, ghosts.childCount);
            // Setting the shadow colour to white shows that spawning a copy resets the shadow
            // alpha to 0.
            shadow.color = Color.white;
            Run("wait 2");
            Assert.Equal(3, ghosts.childCount);
            Assert.Equal(0f, shadow.color.a);
            Transform copy = ghosts.Cast<Transform>().Last();
            Assert.True(copy.gameObject.activeSelf);
            // The copy gets its own particle system object, and moving the copy leaves Ghost 1 in
            // place.
            Assert.NotSame(Find("Ghost Template/Particle System"), copy.Find("Particle System").gameObject);
            copy.position += Vector3.up;
            Assert.Equal(0f, Position("Ghost 1").y);

            Run("wait 2");
            Assert.Equal(3, ghosts.childCount);
            Run("press G", "wait 2");
            Assert.Equal(4, ghosts.childCount);
            // A copy spawned while ghost vision is on starts with its particles emitting.
            Assert.True(ghosts.Cast<Transform>().Last().Find("Particle System").GetComponent<ParticleSystem>().emission.enabled);
        }

        [Fact]
        public void CheckpointFigureWalksWaitsTakesTheStairsAndWraps()
        {
            Checkpoint figure = Get<Checkpoint>("Shadow Figure");
            Animator animator = Get<Animator>("Shadow Figure");
            Run("wait 0.5");
            Assert.Equal("Walk", animator.state);
            // The figure reaches Stop A within about 2 seconds, stopping within 1.2 units of it,
            // and is still idle 1.9 seconds later.
            Until(() => animator.state == "Idle", 2f);
            Assert.True(Vector3.Distance(Position("Shadow Figure"), Position("Stop A")) <= 1.2f);
            Run("wait 1.9");
            Assert.Equal("Idle", animator.state);
            Until(() => figure.currCheckpoint.name == "Stop C", 10f);
            // Stop C starts the stair animation. Half a second later the figure's yaw is 0 to one
            // decimal place.
            Assert.Equal("Descend Stairs", animator.state);
            Run("wait 0.5");
            Assert.Equal(0f, Yaw("Shadow Figure"), 1);
            Until(() => figure.currCheckpoint.name == "Stop D", 10f);
            Assert.True(Vector3.Angle(Find("Shadow Figure").transform.forward, Position("Stop D") - Position("Shadow Figure")) < 1f);
            Until(() => figure.currCheckpoint.name == "Stop A", 12f);
            // Back at Stop A the index is 1, showing that the route wraps around instead of ending
            // at Stop D.
            Assert.Equal(1, figure.currCheckpointIndex);
        }

        [Fact]
        public void CheckpointFigureFadesOnceAndARouteEndsWithoutNextCheckpoint()
        {
            CheckpointInfo stop = Get<CheckpointInfo>("Stop A");
            // With fadeGhost set, the body is about half faded at 3 seconds and fully clear by 6.1
            // seconds, with its particles off. With nextCheckpoint cleared, the figure stays at
            // Stop A.
            stop.fadeGhost = true;
            stop.nextCheckpoint = false;
            Run("wait 3");
            Assert.InRange(Get<Renderer>("Shadow Figure/Body").material.color.a, 0.45f, 0.55f);
            Run("wait 3.1");
            Assert.Equal(0f, Get<Renderer>("Shadow Figure/Body").material.color.a);
            Assert.False(Get<ParticleSystem>("Shadow Figure/Particle System").emission.enabled);
            Run("wait 4");
            Assert.Equal("Stop A", Get<Checkpoint>("Shadow Figure").currCheckpoint.name);
        }

        [Fact]
        public void GuideWalksTakesItsBreakFadesAndIsDestroyed()
        {
            var agent = Get<UnityEngine.AI.NavMeshAgent>("Guide");
            Animator animator = Get<Animator>("Guide");
            Run("wait 1");
            Assert.True(agent.destination == Position("Guide Stop 1"));
            // The guide stops at Guide Stop 1 within 4 seconds, already aimed at Stop 2. It stays
            // stopped through 1.9 seconds and is walking again by 2.1 seconds.
            Until(() => agent.isStopped, 4f);
            Assert.True(agent.destination == Position("Guide Stop 2"));
            Assert.Equal("Idle", animator.state);
            Run("wait 1.9");
            Assert.True(agent.isStopped);
            Run("wait 0.2");
            Assert.False(agent.isStopped);
            Assert.Equal("Walk", animator.state);
            Assert.True(agent.destination == Position("Guide Stop 3"));

            Renderer body = Get<Renderer>("Guide/Body");
            // The body material being replaced by a copy named with "(Clone)" marks the start of
            // the fade on the way to Guide Stop 4. After that, the guide is half faded at 3
            // seconds, clear at 6.1 seconds and destroyed 3 seconds later.
            Until(() => body.material.name.EndsWith("(Clone)"), 3f);
            Assert.True(agent.destination == Position("Guide Stop 4"));
            Run("wait 3");
            Assert.InRange(body.material.color.a, 0.45f, 0.55f);
            Run("wait 3.1");
            Assert.Equal(0f, body.material.color.a);
            Assert.False(Get<ParticleSystem>("Guide/Particle System").emission.enabled);
            Run("wait 3");
            Assert.Null(Find("Guide"));
        }
    }
}
