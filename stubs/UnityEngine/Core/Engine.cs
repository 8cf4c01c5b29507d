// Stands in for the engine's player loop: the scene's objects, their messages by reflection (private
// ones included), activation, deferred destruction, scene loading and the frame with its fixed steps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Frame drives one tick. It loads queued scenes, runs pending Starts and runs fixed steps from
    /// an accumulator. It then sends Update and LateUpdate and resumes coroutines, animator events
    /// and delayed destroys. Messages are found by name through a per-type cache. Hold defers Awake
    /// and OnEnable while a scene is built. Behaviours join s_behaviours on Awake and leave on
    /// OnDestroy, and only started, enabled, active ones get update messages.
    /// </summary>
    internal static class Engine
    {
        internal static readonly List<Transform> RootTransforms = new List<Transform>();
        internal static readonly List<ScriptableObject> Scriptables = new List<ScriptableObject>();
        internal static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();
        private static readonly List<Behaviour> s_behaviours = new List<Behaviour>();
        private static readonly List<Behaviour> s_startQueue = new List<Behaviour>();
        private static readonly List<ScriptableObject> s_heldScriptables = new List<ScriptableObject>();
        private static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly List<AsyncOperation> s_loads = new List<AsyncOperation>();
        private static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        internal static readonly Dictionary<Type, int> ExecutionOrder = new Dictionary<Type, int>();
        private static int s_hold;
        private static float s_fixedAccumulator;
        internal static bool InFixedStep;

        internal static void AddRoot(GameObject go) { if (!go.m_asset) RootTransforms.Add(go.transform); }
        internal static void RemoveRoot(GameObject go) { RootTransforms.Remove(go.transform); }

        internal static void Reset()
        {
            foreach (var t in RootTransforms.ToArray()) DestroyNow(t.gameObject);
            foreach (var so in Scriptables.ToArray()) DestroyNow(so);
            RootTransforms.Clear(); Scriptables.Clear(); Scenes.Clear(); s_behaviours.Clear(); s_startQueue.Clear();
            s_heldScriptables.Clear(); s_destroyQueue.Clear(); s_loads.Clear(); ExecutionOrder.Clear(); s_hold = 0; s_fixedAccumulator = 0f;
            Coroutines.Clear();
            Animator.s_pending.Clear();
            Physics.Clear();
        }

        // ---- messages ----
        private static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (s_methods.TryGetValue(key, out m)) return m;
            for (var t = type; m == null && t != null && t != typeof(Object); t = t.BaseType)
                foreach (var candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (candidate.Name == name && candidate.GetParameters().Length <= 1 && !candidate.IsAbstract) { m = candidate; break; }
            s_methods[key] = m;
            return m;
        }

        internal static bool Send(Object target, string name, object arg)
        {
            var m = FindMethod(target.GetType(), name);
            if (m == null) return false;
            try
            {
                var result = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.Exception(e.InnerException ?? e, target); }
            return true;
        }

        private static void CallAll(string name)
        {
            foreach (var b in s_behaviours.ToArray())
                if (!b.m_destroyed && b.m_started && b.m_enabled && b.m_gameObject.activeInHierarchy) Send(b, name, null);
        }

        // ---- lifecycle ----
        internal static void Activate(GameObject go, Behaviour single)
        {
            if (s_hold > 0 || go.IsAsset || !go.activeInHierarchy) return;
            if (single != null) ActivateOne(single);
            else ActivateTree(go);
        }

        private static void ActivateTree(GameObject go)
        {
            foreach (var c in go.m_components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is Behaviour b) ActivateOne(b);
            }
            foreach (var child in go.transform.m_children.ToArray())
                if (child.gameObject.activeInHierarchy) ActivateTree(child.gameObject);
        }

        private static void ActivateOne(Behaviour b)
        {
            if (b.m_destroyed) return;
            if (!b.m_awoken)
            {
                b.m_awoken = true;
                s_behaviours.Add(b);
                Send(b, "Awake", null);
            }
            if (b.m_enabled && !b.m_enableCalled && !b.m_destroyed && b.m_gameObject.activeInHierarchy)
            {
                b.m_enableCalled = true;
                Send(b, "OnEnable", null);
                if (!b.m_started && !b.m_startQueued)
                {
                    b.m_startQueued = true;
                    s_startQueue.Add(b);
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.m_components.ToArray())
            {
                if (c is Behaviour b && b.m_enableCalled) Disable(b);
                if (c is MonoBehaviour mb) Coroutines.Stop(mb, null);
            }
            foreach (var child in go.transform.m_children.ToArray()) Deactivate(child.gameObject);
        }

        internal static void Disable(Behaviour b)
        {
            b.m_enableCalled = false;
            Send(b, "OnDisable", null);
        }

        internal static void Created(ScriptableObject so)
        {
            Scriptables.Add(so);
            if (s_hold > 0) s_heldScriptables.Add(so);
            else EnableScriptable(so);
        }

        private static void EnableScriptable(ScriptableObject so)
        {
            if (so.m_destroyed) return;
            Send(so, "Awake", null);
            so.m_enableCalled = true;
            Send(so, "OnEnable", null);
        }

        /// <summary>Runs build with Awake and OnEnable held back until all its objects are in place.</summary>
        internal static void Hold(Action build)
        {
            s_hold++;
            try { build(); }
            finally { s_hold--; }
            if (s_hold > 0) return;
            var held = s_heldScriptables.ToArray();
            s_heldScriptables.Clear();
            foreach (var so in held) EnableScriptable(so);
            foreach (var t in RootTransforms.ToArray()) Activate(t.gameObject, null);
        }

        private static void RunStarts()
        {
            while (s_startQueue.Count > 0)
            {
                // Only Start is sorted by ExecutionOrder, with unlisted types at 0. Awake,
                // OnEnable and the update messages follow list order, while Unity applies script
                // execution order to them too.
                var queue = s_startQueue.OrderBy(b => ExecutionOrder.TryGetValue(b.GetType(), out var order) ? order : 0).ToArray();
                s_startQueue.Clear();
                foreach (var b in queue)
                {
                    b.m_startQueued = false;
                    if (b.m_destroyed || b.m_started || !b.isActiveAndEnabled) continue;
                    b.m_started = true;
                    Send(b, "Start", null);
                }
            }
        }

        // ---- destruction ----
        internal static void DestroyLater(Object obj, float delay)
        {
            s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            if (obj is Transform t) obj = t.gameObject;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                var components = go.GetComponentsInChildren<Component>(true);
                foreach (var c in components) DestroyComponent(c, false);
                foreach (var c in components) c.m_destroyed = c.m_gameObject.m_destroyed = true;
                var parent = go.transform.m_parent;
                if (parent != null) parent.m_children.Remove(go.transform);
                else RemoveRoot(go);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.m_enableCalled) Disable(b);
                DestroyComponent(c, true);
                c.m_gameObject.m_components.Remove(c);
            }
            else if (obj is ScriptableObject so)
            {
                if (so.m_enableCalled) Send(so, "OnDisable", null);
                Send(so, "OnDestroy", null);
                so.m_destroyed = true;
                Scriptables.Remove(so);
            }
            else obj.m_destroyed = true;
        }

        // OnDestroy while the object's siblings are still there; marked destroyed after.
        private static void DestroyComponent(Component c, bool mark)
        {
            if (c is MonoBehaviour mb) Coroutines.Stop(mb, null);
            if (c is Behaviour b && b.m_awoken)
            {
                Send(b, "OnDestroy", null);
                s_behaviours.Remove(b);
            }
            if (mark) c.m_destroyed = true;
        }

        private static void ProcessDestroys()
        {
            foreach (var entry in s_destroyQueue.ToArray())
            {
                if (entry.Value > Time.time) continue;
                s_destroyQueue.Remove(entry);
                DestroyNow(entry.Key);
            }
        }

        // ---- finding ----
        internal static IEnumerable<Object> LiveObjects(Type type)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(Object))
                foreach (var so in Scriptables.ToArray())
                    if (type.IsInstanceOfType(so) && !so.m_destroyed) yield return so;
            foreach (var root in RootTransforms.ToArray())
                foreach (var o in LiveInTree(root.gameObject, type)) yield return o;
        }

        private static IEnumerable<Object> LiveInTree(GameObject go, Type type)
        {
            if (go.m_destroyed || !go.m_activeSelf) yield break;
            if (type.IsInstanceOfType(go)) yield return go;
            foreach (var c in go.m_components.ToArray())
                if (!c.m_destroyed && type.IsInstanceOfType(c)) yield return c;
            foreach (var child in go.transform.m_children.ToArray())
                foreach (var o in LiveInTree(child.gameObject, type)) yield return o;
        }

        // ---- scenes ----
        internal static int SceneIndex(string name) { return Scenes.FindIndex(s => s.Key == name); }

        internal static AsyncOperation QueueLoad(int index)
        {
            if (index < 0 || index >= Scenes.Count)
            {
                Debug.LogError("Level '" + index + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var op = new AsyncOperation { m_level = index };
            s_loads.Add(op);
            return op;
        }

        private static void ProcessLoads()
        {
            foreach (var op in s_loads.ToArray())
            {
                op.m_progress = 0.9f;
                if (!op.allowSceneActivation) continue;
                s_loads.Remove(op);
                LoadNow(op.m_level);
                op.m_progress = 1f;
                op.m_done = true;
            }
        }

        internal static void LoadNow(int index)
        {
            var survivors = new List<GameObject>();
            foreach (var t in RootTransforms.ToArray())
            {
                if (t.gameObject.m_dontDestroy) survivors.Add(t.gameObject);
                else DestroyNow(t.gameObject);
            }
            Application.s_loadedLevel = index;
            Hold(Scenes[index].Value);
            foreach (var go in survivors)
                foreach (var b in go.GetComponentsInChildren<Behaviour>())
                    if (!b.m_destroyed && b.m_awoken) Send(b, "OnLevelWasLoaded", index);
        }

        // ---- frame ----
        internal static void Frame(float unscaledDelta)
        {
            Time.BeginFrame(unscaledDelta);
            ProcessLoads();
            RunStarts();
            s_fixedAccumulator += Time.deltaTime;
            // There is no limit on fixed steps per frame here, unlike Unity's maximumDeltaTime
            // cap. A long frame runs every step it has accumulated, so a 0.5 s frame at 0.02 s
            // runs 25 steps.
            while (Time.timeScale > 0f && s_fixedAccumulator >= Time.fixedDeltaTime)
            {
                float step = Time.fixedDeltaTime;
                s_fixedAccumulator -= step;
                InFixedStep = true;
                CallAll("FixedUpdate");
                Physics.Step(step);
                Coroutines.Resume(Coroutines.Phase.Fixed);
                InFixedStep = false;
                RunStarts();
            }
            CallAll("Update");
            Coroutines.Resume(Coroutines.Phase.Update);
            Animator.Tick();
            CallAll("LateUpdate");
            Coroutines.Resume(Coroutines.Phase.EndOfFrame);
            ProcessDestroys();
        }

        internal static void Quit()
        {
            foreach (var b in s_behaviours.ToArray())
                if (!b.m_destroyed && b.m_gameObject.activeInHierarchy) Send(b, "OnApplicationQuit", null);
            PlayerPrefs.Save();
        }
    }
}
