// Stands in for the engine's Animator: runs the clip events that the host gives a state (a method
// called by name on its GameObject a time after the state is entered).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Parameter values are not kept here. Each set call only compares the name and value against
    /// the clip events and queues any match in s_pending, due at realtimeSinceStartup plus its
    /// time. Tick sends the due messages.
    /// </summary>
    public enum AnimatorUpdateMode { Normal, AnimatePhysics }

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

        public void SetBool(string name, bool value) { Set(name, value ? 1f : 0f); }
        public void SetBool(int id, bool value) { SetBool(NameOf(id), value); }
        public void SetFloat(string name, float value) { Set(name, value); }
        public void SetFloat(int id, float value) { SetFloat(NameOf(id), value); }
        public void SetTrigger(string name) { Set(name, 1f); }
        public void SetTrigger(int id) { SetTrigger(NameOf(id)); }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which clears the trigger.
        /// </summary>
        public void ResetTrigger(string name) { }
        public void ResetTrigger(int id) { ResetTrigger(NameOf(id)); }
        public void Play(string stateName) { Set(stateName, 1f); }

        private void Set(string name, float value)
        {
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
