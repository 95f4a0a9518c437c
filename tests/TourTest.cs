using System;
using System.IO;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the example's player on the castle, as Main does, and runs command lines through it.
    /// Each test ends with no script having thrown.
    /// </summary>
    public abstract class TourTest : IDisposable
    {
        readonly TextWriter console = Console.Out;
        readonly StringWriter output = new StringWriter();
        protected Player player;

        protected TourTest()
        {
            // Statics live as long as the Unity player, and each test is a new start of it.
            typeof(ZoneEntered).GetField("prevTextZone", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, string.Empty);
            Console.SetOut(output);
            player = new Player();
        }

        public void Dispose()
        {
            Console.SetOut(console);
            Assert.Empty(Engine.exceptions);
        }

        protected bool Run(params string[] lines)
        {
            bool running = true;
            foreach (string line in lines) running = player.Run(line);
            return running;
        }

        protected string Output { get { return output.ToString(); } }

        protected static GameObject Find(string path) { return Show.Find(path); }

        protected static T Get<T>(string path) { return Show.Find(path).GetComponent<T>(); }

        protected static Vector3 Position(string path) { return Find(path).transform.position; }

        protected static float Yaw(string path) { return Find(path).transform.eulerAngles.y; }

        protected static bool Active(string path) { return Find(path).activeInHierarchy; }

        /// <summary>
        /// Runs frames until the condition holds, failing after seconds.
        /// </summary>
        protected void Until(Func<bool> condition, float seconds)
        {
            for (float t = 0f; !condition(); t += Player.FrameTime)
            {
                Assert.True(t < seconds, "not reached within " + seconds + " s");
                player.Frames(1);
            }
        }
    }
}
