// Stands in for the engine's GameObject: components, activation and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_dontDestroy;
        internal bool m_asset;
        private string m_goName;
        private Transform m_transform;

        public GameObject(string name, params Type[] components)
        {
            m_goName = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            m_transform = (Transform)AddRaw(rect ? typeof(RectTransform) : typeof(Transform));
            Engine.AddRoot(this);
            foreach (var t in components)
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public override string name { get { return m_goName; } set { m_goName = value; } }
        public Transform transform { get { return m_transform; } }
        /// <summary>
        /// Any string is accepted as a tag in this stub, whereas Unity throws when the tag is not
        /// defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (var t = m_transform; t != null; t = t.parent)
                    if (!t.gameObject.m_activeSelf) return false;
                return true;
            }
        }

        internal bool IsAsset { get { return m_transform.root.gameObject.m_asset; } }

        internal Component AddRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (type == typeof(Transform) || type == typeof(RectTransform)) m_transform = (Transform)c;
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = AddRaw(type);
            Serializer.FillDefaults(c);
            if (c is Behaviour b) Engine.Activate(this, b);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            var all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.m_components)
                if (!c.m_destroyed && c is T t) list.Add(t);
            foreach (var child in go.transform.m_children) Collect(child.gameObject, list, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                var c = t.gameObject.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            bool now = activeInHierarchy;
            if (!was && now) Engine.Activate(this, null);
            else if (was && !now) Engine.Deactivate(this);
        }

        /// <summary>
        /// Messages reach components here even when the GameObject is inactive, whereas Unity sends
        /// no messages to inactive objects.
        /// </summary>
        public void SendMessage(string methodName, SendMessageOptions options)
        {
            bool received = false;
            foreach (var c in m_components.ToArray())
                if (c is Behaviour && !c.m_destroyed) received |= Engine.Send(c, methodName, null);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!", this);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            // The options argument is ignored, so a RequireReceiver broadcast that finds no
            // receiver logs nothing here, unlike Unity, which logs an error.
            SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
            foreach (var child in transform.m_children.ToArray()) child.gameObject.BroadcastMessage(methodName, SendMessageOptions.DontRequireReceiver);
        }
    }
}
