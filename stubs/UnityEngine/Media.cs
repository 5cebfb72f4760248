// Stand-in for the Unity engine's animation and audio: clips run for host-given lengths; nothing is heard or drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// Legacy animation: a started clip plays for its host-given length.
    public class Animation : Behaviour
    {
        public List<string> clipNames = new List<string>();
        public List<float> clipLengths = new List<float>();
        string playing;
        float remaining;

        public void AddClip(string clipName, float length)
        {
            clipNames.Add(clipName);
            clipLengths.Add(length);
        }
        public bool Play(string clipName)
        {
            int i = clipNames.IndexOf(clipName);
            playing = clipName;
            remaining = i < 0 ? 0 : clipLengths[i];
            return i >= 0;
        }
        /// <summary>
        /// CrossFade starts the clip at once with no blend, where Unity fades it in over a default
        /// of 0.3 seconds.
        /// </summary>
        public void CrossFade(string clipName) { Play(clipName); }
        public bool isPlaying { get { return remaining > 0; } }
        public bool IsPlaying(string clipName) { return isPlaying && playing == clipName; }
        internal override void Advance(float deltaTime)
        {
            if (enabled)
                remaining -= deltaTime;
        }
    }

    /// One entry of the controller: a trigger or bool (with an optional integer condition) enters a state on a layer.
    [Serializable]
    public class AnimatorTransition
    {
        public string parameter, intParameter, layer, state;
        public int intValue;
        public float length = 1;
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime;
        public float length;
        public bool IsName(string name) { return stateName == name; }
    }

    /// Runs the controller the host hands it as plain data. A layer rests in "Idle"; an entered state's normalizedTime runs
    /// from 0 with time over the clip's length, and past 1 the layer goes back to rest (a bool's state stays while it holds).
    public class Animator : Behaviour
    {
        public List<string> layers = new List<string> { "Base Layer" };
        public List<AnimatorTransition> transitions = new List<AnimatorTransition>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, int> ints = new Dictionary<string, int>();
        HashSet<string> triggers = new HashSet<string>();
        Dictionary<int, float> weights = new Dictionary<int, float>();
        Dictionary<int, AnimatorStateInfo> states = new Dictionary<int, AnimatorStateInfo>();
        Dictionary<int, AnimatorTransition> enteredBy = new Dictionary<int, AnimatorTransition>();

        public void AddTransition(string parameter, string layer, string state, float length, string intParameter = null, int intValue = 0)
        {
            transitions.Add(new AnimatorTransition { parameter = parameter, layer = layer, state = state, length = length, intParameter = intParameter, intValue = intValue });
        }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        /// Eases toward the value over dampTime seconds.
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            float now = GetFloat(name);
            floats[name] = dampTime <= 0 ? value : now + (value - now) * Mathf.Clamp01(deltaTime / dampTime);
        }
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { int v; return ints.TryGetValue(name, out v) ? v : 0; }
        public void SetTrigger(string name) { triggers.Add(name); }
        public void SetLayerWeight(int layerIndex, float weight) { weights[layerIndex] = weight; }
        public float GetLayerWeight(int layerIndex) { float w; return weights.TryGetValue(layerIndex, out w) ? w : layerIndex == 0 ? 1 : 0; }
        public int GetLayerIndex(string layerName) { return layers.IndexOf(layerName); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo s;
            return states.TryGetValue(layerIndex, out s) ? s : new AnimatorStateInfo { stateName = "Idle", length = 1 };
        }
        /// <summary>
        /// This is always false in this stub, which enters states at once, while Unity reports true
        /// during a blending transition.
        /// </summary>
        public bool IsInTransition(int layerIndex) { return false; }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            AnimatorTransition t = transitions.FirstOrDefault(x => x.state == stateName);
            Enter(layer, stateName, t == null ? 1 : t.length, normalizedTime, null);
        }
        void Enter(int layer, string stateName, float length, float normalizedTime, AnimatorTransition by)
        {
            states[layer] = new AnimatorStateInfo { stateName = stateName, length = length, normalizedTime = normalizedTime };
            enteredBy[layer] = by;
        }

        internal override void Advance(float deltaTime)
        {
            if (!enabled)
                return;
            foreach (int layer in states.Keys.ToList())
            {
                AnimatorStateInfo s = states[layer];
                s.normalizedTime += deltaTime / Math.Max(s.length, 1e-5f);
                AnimatorTransition by;
                enteredBy.TryGetValue(layer, out by);
                bool held = by != null && !triggers.Contains(by.parameter) && GetBool(by.parameter);
                if (s.normalizedTime > 1 && !held && s.stateName != "Idle")
                    s = new AnimatorStateInfo { stateName = "Idle", length = 1 };
                states[layer] = s;
            }
            foreach (AnimatorTransition t in transitions)
            {
                bool trigger = triggers.Contains(t.parameter);
                if (!trigger && !GetBool(t.parameter))
                    continue;
                if (t.intParameter != null && GetInteger(t.intParameter) != t.intValue)
                    continue;
                int layer = Math.Max(0, GetLayerIndex(t.layer));
                if (!trigger && GetCurrentAnimatorStateInfo(layer).IsName(t.state))
                    continue;
                Enter(layer, t.state, t.length, 0, t);
                if (trigger)
                    triggers.Remove(t.parameter);
            }
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioListener : Behaviour
    {
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public float pitch = 1;
        /// <summary>
        /// This is only stored: nothing here starts the clip when the object wakes, where Unity
        /// plays it on Awake if this is true.
        /// </summary>
        public bool playOnAwake = true;
        /// Every clip this source was asked to play, for the host to read.
        public List<AudioClip> played = new List<AudioClip>();
        float remaining;

        public void Play()
        {
            played.Add(clip);
            // The clip's length counts down in plain seconds whatever the pitch, where Unity plays
            // faster or slower as the pitch changes.
            remaining = clip == null ? 0 : clip.length;
        }
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1) { played.Add(oneShot); }
        public bool isPlaying { get { return clip != null && (remaining > 0 || loop && played.Contains(clip)); } }
        internal override void Advance(float deltaTime) { remaining -= deltaTime; }
        /// A passing object that plays the clip and goes when it ends.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            if (clip == null)
                return;
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource s = go.AddComponent<AudioSource>();
            s.clip = clip;
            s.Play();
            Object.Destroy(go, clip.length);
        }
    }
}
