// Stands in for the engine's Animator: keeps its parameters, and runs the clip events that the host
// gives a state (a method called by name on its GameObject a time after the state is entered).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public class Animator : Behaviour
    {
        [Serializable]
        internal class ClipEvent
        {
            public string parameter = "";
            public float value;
            public float time;
            public string method = "";
        }

        private static readonly Dictionary<int, string> s_names = new Dictionary<int, string>();
        internal static readonly List<KeyValuePair<float, Action>> s_pending = new List<KeyValuePair<float, Action>>();

        [SerializeField] private List<ClipEvent> m_clipEvents = new List<ClipEvent>();
        private readonly Dictionary<string, float> m_parameters = new Dictionary<string, float>();

        public static int StringToHash(string name)
        {
            int hash = name.GetHashCode() & 0x7fffffff;
            s_names[hash] = name;
            return hash;
        }

        private static string NameOf(int id) { string n; return s_names.TryGetValue(id, out n) ? n : id.ToString(); }

        /// <summary>Host-facing: when parameter (or state) takes value, call method after time (unscaled seconds).</summary>
        public void AddClipEvent(string parameter, float value, float time, string method)
        {
            m_clipEvents.Add(new ClipEvent { parameter = parameter, value = value, time = time, method = method });
        }

        public float GetFloat(string name) { float v; return m_parameters.TryGetValue(name, out v) ? v : 0f; }
        public bool GetBool(string name) { return GetFloat(name) != 0f; }

        public void SetBool(string name, bool value) { Set(name, value ? 1f : 0f); }
        public void SetBool(int id, bool value) { SetBool(NameOf(id), value); }
        public void SetFloat(string name, float value) { Set(name, value); }
        public void SetFloat(int id, float value) { SetFloat(NameOf(id), value); }
        public void SetTrigger(string name) { Set(name, 1f); }
        public void SetTrigger(int id) { SetTrigger(NameOf(id)); }
        public void ResetTrigger(string name) { m_parameters[name] = 0f; }
        public void ResetTrigger(int id) { ResetTrigger(NameOf(id)); }
        public void Play(string stateName) { Set(stateName, 1f); }
        public void Play(int stateNameHash) { Play(NameOf(stateNameHash)); }

        private void Set(string name, float value)
        {
            m_parameters[name] = value;
            foreach (var e in m_clipEvents)
            {
                if (e.parameter != name || e.value != value) continue;
                var clip = e;
                s_pending.Add(new KeyValuePair<float, Action>(Time.realtimeSinceStartup + clip.time, () =>
                {
                    if (this && isActiveAndEnabled) gameObject.SendMessage(clip.method, SendMessageOptions.DontRequireReceiver);
                }));
            }
        }

        internal static void Tick()
        {
            foreach (var p in s_pending.ToArray())
            {
                if (p.Key > Time.realtimeSinceStartup) continue;
                s_pending.Remove(p);
                p.Value();
            }
        }
    }
}
