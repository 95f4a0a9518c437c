// A plain stand-in for Unity's cameras, rendering, audio, animation and immediate-mode GUI, written
// for this project. Nothing is drawn or heard: each component records what it was told, for the
// scripts and for the example's show command. Art is a placeholder object with a name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        /// <summary>
        /// The first enabled camera on an active object tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get { return Engine.Hierarchy().Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.isActiveAndEnabled && c.tag == "MainCamera"); }
        }

        /// <summary>
        /// Viewport x and y from 0 to 1 on a 16:9 screen, z units in front of the camera.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = position.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            float halfWidth = halfHeight * Screen.width / Screen.height;
            return transform.position + transform.forward * position.z
                + transform.right * ((position.x - 0.5f) * 2f * halfWidth) + transform.up * ((position.y - 0.5f) * 2f * halfHeight);
        }
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public class ParticleSystem : Component
    {
        bool emitting = true;

        /// <summary>
        /// A handle that writes through to this system, as Unity's modules do.
        /// </summary>
        public EmissionModule emission { get { return new EmissionModule(this); } }

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public bool enabled { get { return system.emitting; } set { system.emitting = value; } }

            public override string ToString() { return "enabled " + enabled; }
        }
    }

    public class AnimationClip : Object
    {
        /// <summary>
        /// Root motion a second, in the object's own axes: the speed that the scene gives this state.
        /// </summary>
        public Vector3 averageSpeed { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    /// <summary>
    /// Play records the state; with root motion the object moves by the state's clip each frame.
    /// </summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }
        public string state { get; private set; } = "";

        public void Play(string stateName) { state = stateName; }

        internal override void EngineUpdate()
        {
            AnimationClip clip = runtimeAnimatorController?.animationClips.FirstOrDefault(c => c.name == state);
            if (applyRootMotion && clip)
            {
                transform.position += transform.rotation * clip.averageSpeed * Time.deltaTime;
            }
        }
    }

    public class AudioClip : Object { }

    /// <summary>
    /// Keeps the clip it played last and how many it has played.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;
        public AudioClip lastPlayed { get; private set; }
        public int playCount { get; private set; }

        public void Play() { PlayOneShot(clip); }

        public void PlayOneShot(AudioClip clip)
        {
            lastPlayed = clip;
            playCount++;
        }
    }

    public class Sprite : Object { }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
        public float fixedWidth { get; set; }
        public bool wordWrap { get; set; }
    }

    /// <summary>
    /// Records each label drawn in this frame's OnGUI, with the colour's alpha it was drawn at.
    /// </summary>
    public static class GUI
    {
        public static Color color = Color.white;
        public static readonly List<string> labels = new List<string>();

        public static void Label(Rect position, string text, GUIStyle style) { labels.Add(string.Format("{0} (alpha {1:F2})", text, color.a)); }
        public static void Label(Rect position, Texture image) { labels.Add(string.Format("[{0}] (alpha {1:F2})", image.name, color.a)); }
    }

    public class Canvas : Behaviour
    {
        /// <summary>
        /// Nothing to rebuild: the stand-in lays text out when it is asked.
        /// </summary>
        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Behaviour
    {
        float groupAlpha = 1f;

        /// <summary>
        /// Kept within 0 to 1.
        /// </summary>
        public float alpha { get { return groupAlpha; } set { groupAlpha = Mathf.Clamp01(value); } }
    }
}
