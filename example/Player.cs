using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The Unity player's part: the build list, frames at 60 a second, and the typed commands turned
    /// into input. Main and the tests run commands through Run.
    /// </summary>
    public class Player
    {
        public const float FrameTime = 1f / 60f;
        static bool quitRequested;

        static Player()
        {
            Application.quitting += () => quitRequested = true;
        }

        /// <summary>
        /// Starts the player anew on build index 0.
        /// </summary>
        public Player()
        {
            Engine.Reset();
            quitRequested = false;
            SceneManager.buildSettings.Clear();
            SceneManager.buildSettings.Add(Castle.Build);
            SceneManager.buildSettings.Add(GovernorsRoom.Build);
            Engine.Load(0);
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count && !quitRequested; i++) Engine.Frame(FrameTime);
        }

        /// <summary>
        /// Runs one command line; false once the player should end.
        /// </summary>
        public bool Run(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string argument = words.Length > 1 ? string.Join(" ", words.Skip(1)) : null;
            try
            {
                return Command(words, argument, line);
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("cannot run: " + line);
                return true;
            }
        }

        bool Command(string[] words, string argument, string line)
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "quit":
                    return false;
                case "press":
                    Input.SetKey(Key(argument), true);
                    Frames(1);
                    Input.SetKey(Key(argument), false);
                    Frames(1);
                    break;
                case "down":
                case "up":
                    Input.SetKey(Key(argument), words[0] == "down");
                    break;
                case "mouse":
                    Input.SetMouseDelta(float.Parse(words[1]), float.Parse(words[2]));
                    Frames(1);
                    break;
                case "click":
                    Click(argument);
                    break;
                case "hover":
                    foreach (EventTrigger trigger in Active<EventTrigger>())
                    {
                        if (argument == "on") trigger.OnPointerEnter(); else trigger.OnPointerExit();
                    }
                    break;
                case "wait":
                    Frames((int)Math.Round(float.Parse(argument) / FrameTime));
                    break;
                case "show":
                    Console.Write(argument == null ? Show.Player() : Show.Object(argument));
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
            return !quitRequested;
        }

        /// <summary>
        /// A KeyCode name, or an Input Manager button name for its first key.
        /// </summary>
        static KeyCode Key(string name)
        {
            if (Input.buttons.TryGetValue(name, out KeyCode[] keys)) return keys[0];
            return (KeyCode)Enum.Parse(typeof(KeyCode), name);
        }

        /// <summary>
        /// The left button goes down for a frame; on its release the button's onClick runs at the
        /// start of the frame, before the scripts' Update.
        /// </summary>
        void Click(string name)
        {
            Button button = Active<Button>().FirstOrDefault(b => b.name == name && b.enabled);
            if (button == null)
            {
                Console.WriteLine("no active button " + name);
                return;
            }
            Input.SetKey(KeyCode.Mouse0, true);
            Frames(1);
            Input.SetKey(KeyCode.Mouse0, false);
            try
            {
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            Frames(1);
        }

        public static IEnumerable<T> Active<T>() where T : Component
        {
            return Engine.Hierarchy().Where(go => go.activeInHierarchy).Select(go => go.GetComponent<T>()).Where(c => c);
        }
    }
}
