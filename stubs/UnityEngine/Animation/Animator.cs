// Stand-in for UnityEngine.Animator (Unity engine): keeps its parameters and layer weights; poses nothing.
// Clips are art, so the host hands each clip over with the stand-in-only AddClip: a clip starts when a
// trigger of its name is set, a bool of its name turns true, or Play names it; while it plays
// (simulated time times speed, on each Update) every event whose time passes is sent, as in Unity, to the
// scripts on the Animator's GameObject with its argument. There is no root motion (deltaPosition is zero),
// and OnAnimatorMove is sent to those scripts every frame.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1f;

        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, int> ints = new Dictionary<string, int>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        HashSet<string> triggers = new HashSet<string>();
        Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        List<ClipState> clipStates = new List<ClipState>();
        Dictionary<int, Playing> playing = new Dictionary<int, Playing>();

        // A clip the host handed over: the state (trigger/bool/state name) that starts it, and its layer.
        class ClipState
        {
            public string stateName;
            public int layer;
            public AnimationClip clip;
        }

        // The clip a layer is playing: seconds played, and the time up to which events were sent.
        class Playing
        {
            public ClipState state;
            public float time;
            public float sentUpTo;
        }

        // ------------------------------------------------------------ stand-in-only host API

        /// <summary>Stand-in only: a clip on layer 0 started by the trigger, bool or state of this name.</summary>
        public AnimationClip AddClip(string stateName, float length, params AnimationEvent[] events)
        {
            return AddClip(0, stateName, length, events);
        }

        /// <summary>Stand-in only: a clip on the given layer started by the trigger, bool or state of this name.</summary>
        public AnimationClip AddClip(int layer, string stateName, float length, params AnimationEvent[] events)
        {
            AnimationClip clip = new AnimationClip();
            clip.name = stateName;
            clip.length = length;
            if (events != null)
            {
                foreach (AnimationEvent e in events)
                    clip.AddEvent(e);
            }
            AddClip(layer, stateName, clip);
            return clip;
        }

        /// <summary>Stand-in only: an existing clip on the given layer started by the trigger, bool or state of this name.</summary>
        public void AddClip(int layer, string stateName, AnimationClip clip)
        {
            clipStates.RemoveAll(c => c.stateName == stateName && c.layer == layer);
            clipStates.Add(new ClipState { stateName = stateName, layer = layer, clip = clip });
        }

        // ------------------------------------------------------------ parameters

        public void SetFloat(string name, float value) { floats[name] = value; }

        public void SetInteger(string name, int value) { ints[name] = value; }

        public void SetBool(string name, bool value)
        {
            bool was = GetBool(name);
            bools[name] = value;
            if (value && !was)
                StartState(name, -1, 0f);
            else if (!value && was)
                StopState(name);
        }

        public bool GetBool(string name)
        {
            bool v;
            return bools.TryGetValue(name, out v) && v;
        }

        /// <summary>Starts the clip of that name if there is one (using up the trigger); otherwise the trigger stays set.</summary>
        public void SetTrigger(string name)
        {
            if (!StartState(name, -1, 0f))
                triggers.Add(name);
        }

        public void ResetTrigger(string name) { triggers.Remove(name); }

        public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }

        // ------------------------------------------------------------ states

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            StartState(stateName, layer, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
        }

        // ------------------------------------------------------------ root motion (none)

        public Vector3 deltaPosition { get { return Vector3.zero; } }
        public Quaternion rootRotation { get { return transform.rotation; } set { transform.rotation = value; } }

        // ------------------------------------------------------------ playing

        // Starts the clip handed over under this name (on the given layer, or its own when layer < 0).
        bool StartState(string stateName, int layer, float normalizedTime)
        {
            ClipState found = null;
            foreach (ClipState c in clipStates)
            {
                if (c.stateName == stateName && (layer < 0 || c.layer == layer))
                {
                    found = c;
                    break;
                }
            }
            if (found == null)
                return false;
            float start = Math.Max(0f, normalizedTime) * found.clip.length;
            // Events at the start time are sent too, on the next update.
            playing[found.layer] = new Playing { state = found, time = start, sentUpTo = start - 1e-4f };
            return true;
        }

        // Stops the clip of that name where it plays (a bool turned false).
        void StopState(string stateName)
        {
            foreach (int layer in new List<int>(playing.Keys))
            {
                if (playing[layer].state.stateName == stateName)
                    playing.Remove(layer);
            }
        }

        void Update()
        {
            float dt = Time.deltaTime * speed;
            List<int> layers = new List<int>(playing.Keys);
            layers.Sort();
            foreach (int layer in layers)
            {
                if (this == null || !isActiveAndEnabled)
                    return;
                Playing p;
                if (playing.TryGetValue(layer, out p))
                    Advance(layer, p, dt);
            }
            if (this != null && isActiveAndEnabled)
                CallOnScripts("OnAnimatorMove", null);
        }

        void OnDisable()
        {
            playing.Clear();
            triggers.Clear();
        }

        // Plays the layer's clip on by dt seconds, sending the events passed on the way.
        void Advance(int layer, Playing p, float dt)
        {
            AnimationClip clip = p.state.clip;
            float length = clip.length;
            List<AnimationEvent> events = new List<AnimationEvent>(clip.events);
            events.Sort((a, b) => a.time.CompareTo(b.time));
            p.time += dt;
            float until = Math.Min(p.time, length);
            float from = p.sentUpTo;
            foreach (AnimationEvent e in events)
            {
                if (e.time > from && e.time <= until)
                {
                    p.sentUpTo = e.time;
                    CallOnScripts(e.functionName, e);
                    if (this == null || !isActiveAndEnabled || !IsPlaying(layer, p))
                        return;
                }
            }
            p.sentUpTo = until;
            if (p.time >= length)
                playing.Remove(layer);
        }

        bool IsPlaying(int layer, Playing p)
        {
            Playing cur;
            return playing.TryGetValue(layer, out cur) && cur == p;
        }

        static Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

        // Calls the method of that name on every script of this GameObject, passing the event's argument
        // that fits its parameter (none, AnimationEvent, string, float, int, enum or an Object).
        // evt == null: only parameterless methods are called.
        void CallOnScripts(string functionName, AnimationEvent evt)
        {
            if (string.IsNullOrEmpty(functionName))
                return;
            foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
            {
                if (script == null)
                    continue;
                MethodInfo m = FindMethod(script.GetType(), functionName, evt != null);
                if (m == null)
                    continue;
                ParameterInfo[] ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new object[] { Argument(ps[0].ParameterType, evt) };
                try
                {
                    m.Invoke(script, args);
                }
                catch (TargetInvocationException ex)
                {
                    Debug.LogException(ex.InnerException ?? ex);
                }
            }
        }

        static object Argument(Type t, AnimationEvent evt)
        {
            if (t == typeof(AnimationEvent)) return evt;
            if (t == typeof(string)) return evt.stringParameter;
            if (t == typeof(float)) return evt.floatParameter;
            if (t == typeof(int)) return evt.intParameter;
            if (t.IsEnum) return Enum.ToObject(t, evt.intParameter);
            return evt.objectReferenceParameter;
        }

        static MethodInfo FindMethod(Type type, string name, bool allowArgument)
        {
            string key = type.AssemblyQualifiedName + "|" + name + "|" + allowArgument;
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found))
                return found;
            found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                        continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0)
                    {
                        found = m;
                        break;
                    }
                    if (ps.Length == 1 && allowArgument && Fits(ps[0].ParameterType))
                    {
                        found = m;
                        break;
                    }
                }
            }
            methodCache[key] = found;
            return found;
        }

        static bool Fits(Type t)
        {
            return t == typeof(AnimationEvent) || t == typeof(string) || t == typeof(float) || t == typeof(int)
                || t.IsEnum || typeof(Object).IsAssignableFrom(t) || t == typeof(object);
        }
    }
}
