// A plain stand-in for Unity's UI, events, event triggers and navigation, and for TextMeshPro,
// written for this project. Graphics keep their state; TextMeshProUGUI lays text out by word wrap,
// each character half the font size wide.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in listeners.ToList()) call(); }
    }
}

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType { PointerEnter, PointerExit }

    /// <summary>
    /// Calls each entry's callback when the pointer enters or leaves the object.
    /// </summary>
    public class EventTrigger : MonoBehaviour
    {
        public class Entry
        {
            public EventTriggerType eventID;
            public UnityEvent callback = new UnityEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        public void OnPointerEnter() { Send(EventTriggerType.PointerEnter); }
        public void OnPointerExit() { Send(EventTriggerType.PointerExit); }

        void Send(EventTriggerType id)
        {
            foreach (Entry e in triggers.Where(e => e.eventID == id)) e.callback.Invoke();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : Graphic { }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class LayoutElement : Behaviour
    {
        public float preferredHeight { get; set; }
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// Walks in a straight line to its destination at its speed.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        Vector3 target;

        public float speed { get; set; } = 3.5f;
        public bool isStopped { get; set; }
        public bool hasPath { get; private set; }
        public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, target) : 0f; } }

        public Vector3 destination
        {
            get { return target; }
            set { target = value; hasPath = true; }
        }

        internal override void EngineUpdate()
        {
            if (!hasPath || isStopped) return;
            Vector3 way = target - transform.position;
            float step = speed * Time.deltaTime;
            transform.position = way.magnitude <= step ? target : transform.position + way.normalized * step;
        }
    }
}

namespace TMPro
{
    using UnityEngine.UI;

    public class TMP_TextInfo
    {
        public int lineCount;

        public override string ToString() { return "lineCount " + lineCount; }
    }

    public class TextMeshProUGUI : Graphic
    {
        public string text { get; set; } = "";
        public float fontSize { get; set; } = 36f;
        public TMP_TextInfo textInfo { get; } = new TMP_TextInfo();

        public void SetText(string sourceText) { text = sourceText; }

        /// <summary>
        /// Counts the lines of the text wrapped by word to the RectTransform's width, each
        /// character half the font size wide.
        /// </summary>
        public void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false)
        {
            float width = transform is RectTransform rect ? rect.sizeDelta.x : 100f;
            int perLine = Math.Max(1, (int)(width / (fontSize / 2f)));
            int lines = 0, used = 0;
            foreach (string word in text.Split(new[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (lines == 0 || used + 1 + word.Length > perLine)
                {
                    lines += Math.Max(1, (word.Length + perLine - 1) / perLine);
                    used = word.Length % perLine == 0 ? perLine : word.Length % perLine;
                }
                else
                {
                    used += 1 + word.Length;
                }
            }
            textInfo.lineCount = lines;
        }
    }
}
