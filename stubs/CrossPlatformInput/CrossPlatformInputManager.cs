// Stand-in for Unity Standard Assets CrossPlatformInput: named virtual buttons and axes.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static Dictionary<string, int> pressFrames = new Dictionary<string, int>();
        static Dictionary<string, bool> held = new Dictionary<string, bool>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void SetButtonDown(string name)
        {
            if (name == null)
                return;
            pressFrames[name] = Time.frameCount;
            held[name] = true;
        }

        public static void SetButtonUp(string name)
        {
            if (name == null)
                return;
            held[name] = false;
        }

        // True only in the frame after the press.
        public static bool GetButtonDown(string name)
        {
            int frame;
            return name != null && pressFrames.TryGetValue(name, out frame) && Time.frameCount == frame + 1;
        }

        public static void SetAxisPositive(string name)
        {
            if (name == null)
                return;
            axes[name] = 1f;
        }

        public static void SetAxisNegative(string name)
        {
            if (name == null)
                return;
            axes[name] = -1f;
        }

        public static float GetAxis(string name)
        {
            float value;
            return name != null && axes.TryGetValue(name, out value) ? value : 0f;
        }

        public static float GetAxisRaw(string name)
        {
            return GetAxis(name);
        }

        // Clears every button and axis (the host calls it between tests).
        public static void Reset()
        {
            pressFrames.Clear();
            held.Clear();
            axes.Clear();
        }
    }
}
