// A plain stand-in for the parts of Unity's Standard Assets that the scripts use, written for this
// project from their callers: input read through Input, a field-of-view kick, a head bob and a
// landing bob, each small and linear.
using System;
using System.Collections;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) { return Input.GetAxis(name); }
        public static bool GetButtonDown(string name) { return Input.GetButtonDown(name); }
    }
}

namespace UnityStandardAssets.Utility
{
    /// <summary>
    /// Widens the camera's field of view by increase while running, and narrows it back.
    /// </summary>
    [Serializable]
    public class FOVKick
    {
        public float increase = 3f;
        public float duration = 1f;
        Camera camera;
        float originalFov;

        public void Setup(Camera camera)
        {
            this.camera = camera;
            originalFov = camera.fieldOfView;
        }

        public IEnumerator FOVKickUp()
        {
            while (camera.fieldOfView < originalFov + increase)
            {
                camera.fieldOfView = Math.Min(originalFov + increase, camera.fieldOfView + increase * Time.deltaTime / duration);
                yield return null;
            }
        }

        public IEnumerator FOVKickDown()
        {
            while (camera.fieldOfView > originalFov)
            {
                camera.fieldOfView = Math.Max(originalFov, camera.fieldOfView - increase * Time.deltaTime / duration);
                yield return null;
            }
        }
    }

    /// <summary>
    /// Sways the camera sideways once a step interval and up and down twice, by distance walked.
    /// </summary>
    [Serializable]
    public class CurveControlledBob
    {
        public float horizontalRange = 0.1f;
        public float verticalRange = 0.1f;
        Vector3 origin;
        float interval = 1f;
        float cycle;

        public void Setup(Camera camera, float bobBaseInterval)
        {
            origin = camera.transform.localPosition;
            interval = bobBaseInterval > 0f ? bobBaseInterval : 1f;
        }

        public Vector3 DoHeadBob(float speed)
        {
            cycle += speed * Time.deltaTime / interval;
            double angle = cycle * 2.0 * Math.PI;
            return origin + new Vector3(horizontalRange * (float)Math.Sin(angle), verticalRange * (float)Math.Sin(2.0 * angle), 0f);
        }
    }

    /// <summary>
    /// Dips the camera by amount and back over duration seconds.
    /// </summary>
    [Serializable]
    public class LerpControlledBob
    {
        public float duration = 0.2f;
        public float amount = 0.1f;
        float offset;

        public float Offset() { return offset; }

        public IEnumerator DoBobCycle()
        {
            for (float t = 0f; t < duration; t += Time.deltaTime)
            {
                offset = amount * (1f - Math.Abs(2f * t / duration - 1f));
                yield return null;
            }
            offset = 0f;
        }
    }
}
