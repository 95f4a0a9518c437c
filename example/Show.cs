using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>
    /// What the show command prints: the player's state, or one object and its components' public
    /// state.
    /// </summary>
    public static class Show
    {
        public static string Player()
        {
            var text = new StringBuilder();
            text.AppendFormat("scene {0}, time {1:F2}, cursor {2} {3}, main camera {4}\n",
                SceneManager.GetActiveScene().buildIndex, Time.time, Cursor.lockState, Cursor.visible ? "visible" : "hidden",
                Name(Camera.main));
            foreach (string label in GUI.labels) text.AppendLine("label: " + label);
            return text.ToString();
        }

        /// <summary>
        /// The first object whose name and parents' names end with the path, active or not.
        /// </summary>
        public static GameObject Find(string path)
        {
            return Engine.Hierarchy().FirstOrDefault(go => Engine.MatchesPath(go, path));
        }

        public static string Object(string path)
        {
            GameObject go = Find(path);
            if (go == null) return "no object " + path + "\n";
            var text = new StringBuilder();
            text.AppendFormat("{0}: active {1}, position {2}, euler {3}\n", path, go.activeSelf, go.transform.position, go.transform.eulerAngles);
            foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform) || c is RectTransform))
            {
                var members = new List<string>();
                for (Type t = c.GetType(); t != typeof(Transform) && t != typeof(Component); t = t.BaseType)
                {
                    const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;
                    members.AddRange(t.GetFields(flags).Select(f => f.Name + " " + Format(f.GetValue(c))));
                    members.AddRange(t.GetProperties(flags).Where(p => p.GetIndexParameters().Length == 0)
                        .Where(p => !members.Any(m => m.StartsWith(p.Name + " ")))
                        .Select(p => p.Name + " " + Format(Read(p, c))));
                }
                text.AppendFormat("  {0}: {1}\n", c.GetType().Name, string.Join(", ", members));
            }
            return text.ToString();
        }

        static object Read(PropertyInfo p, object target)
        {
            try
            {
                return p.GetValue(target);
            }
            catch (TargetInvocationException e)
            {
                return e.InnerException.GetType().Name;
            }
        }

        static string Name(UnityEngine.Object o)
        {
            return o ? o.name : "none";
        }

        static string Format(object value)
        {
            switch (value)
            {
                case null: return "null";
                case Material m: return m ? m.name + " " + m.color : "null";
                case UnityEngine.Object o: return Name(o);
                case string s: return "\"" + s + "\"";
                case float f: return f.ToString("0.###");
                case IEnumerable e: return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
                default: return value.ToString();
            }
        }
    }
}
