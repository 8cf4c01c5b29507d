// Stands in for the engine's serializer: fills a new object's serialized fields as the engine leaves
// them (no null string, array, list, UnityEvent or [Serializable] class) and copies objects for
// Instantiate, deeply, with references inside the copied hierarchy pointing to their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

#pragma warning disable SYSLIB0050 // [NonSerialized] is what the engine's serializer reads

namespace UnityEngine
{
    internal static class Serializer
    {
        /// <summary>
        /// Nested [Serializable] class fields are filled only to seven levels in this stub, whereas
        /// Unity's serialization depth limit is ten.
        /// </summary>
        private const int MaxDepth = 7;
        private static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] result;
            if (s_fields.TryGetValue(type, out result)) return result;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
                        list.Add(f);
            return s_fields[type] = list.ToArray();
        }

        private static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        private static Type ElementType(Type t) { return t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null; }

        private static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            var element = ElementType(t);
            if (element != null) return (!t.IsArray || t.GetArrayRank() == 1) && ElementType(element) == null && IsSerializable(element);
            if (t.IsValueType) return t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute), false);
            return IsSerializableClass(t);
        }

        private static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
                && !typeof(Delegate).IsAssignableFrom(t) && ElementType(t) == null && t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static object New(Type t)
        {
            foreach (var ctor in t.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var ps = ctor.GetParameters();
                if (ps.Length == 0) return ctor.Invoke(null);
                if (ps.Length == 1 && ps[0].ParameterType.IsArray && ps[0].IsDefined(typeof(ParamArrayAttribute), false))
                    return ctor.Invoke(new object[] { Array.CreateInstance(ps[0].ParameterType.GetElementType(), 0) });
            }
            return Activator.CreateInstance(t, true);
        }

        internal static void FillDefaults(object obj) { FillDefaults(obj, 0); }

        private static void FillDefaults(object obj, int depth)
        {
            foreach (var f in Fields(obj.GetType()))
            {
                var t = f.FieldType;
                var value = f.GetValue(obj);
                if (value == null)
                {
                    if (t == typeof(string)) value = "";
                    else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                    else if (IsList(t) || typeof(UnityEventBase).IsAssignableFrom(t) || (IsSerializableClass(t) && depth < MaxDepth)) value = New(t);
                    else continue;
                    f.SetValue(obj, value);
                }
                if (depth >= MaxDepth) continue;
                if (IsSerializableClass(t) && !typeof(UnityEventBase).IsAssignableFrom(t)) FillDefaults(value, depth + 1);
                else if (value is IList items && IsSerializableClass(ElementType(t) ?? typeof(object)))
                    for (int i = 0; i < items.Count; i++)
                    {
                        if (items[i] == null) items[i] = New(ElementType(t));
                        FillDefaults(items[i], depth + 1);
                    }
            }
        }

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)New(so.GetType());
                CopyFields(so, copy, map);
                copy.name = so.name + "(Clone)";
                Engine.Created(copy);
                return copy;
            }
            var go = original as GameObject ?? ((Component)original).gameObject;
            var root = CopyTree(go, null, map);
            foreach (var pair in map)
                if (pair.Key is Component src)
                {
                    var dst = (Component)pair.Value;
                    CopyFields(src, dst, map);
                    if (src is Behaviour b) ((Behaviour)dst).m_enabled = b.m_enabled;
                    if (src is Transform t)
                    {
                        var d = (Transform)dst;
                        d.m_localPosition = t.m_localPosition;
                        d.m_localRotation = t.m_localRotation;
                        d.m_localScale = t.m_localScale;
                    }
                }
            root.name = go.name + "(Clone)";
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            Engine.Activate(root, null);
            return (Object)map[original];
        }

        private static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var copy = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            copy.m_activeSelf = src.m_activeSelf;
            copy.tag = src.tag;
            map[src] = copy;
            map[src.transform] = copy.transform;
            foreach (var c in src.m_components)
                if (c != src.transform && !c.m_destroyed) map[c] = copy.AddRaw(c.GetType());
            if (parent != null)
            {
                Engine.RemoveRoot(copy);
                copy.transform.m_parent = parent;
                parent.m_children.Add(copy.transform);
            }
            foreach (var child in src.transform.m_children) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        private static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), map));
        }

        private static object Copy(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
            var t = value.GetType();
            if (value is UnityEventBase e)
            {
                var copy = (UnityEventBase)New(t);
                copy.CopyFrom(e, target => target != null && map.TryGetValue(target, out mapped) ? mapped : target);
                return copy;
            }
            if (value is Array a)
            {
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)New(t);
                foreach (var item in list) copy.Add(Copy(item, map));
                return copy;
            }
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return value;
            var result = t.IsValueType ? value : New(t);
            CopyFields(value, result, map);
            return result;
        }
    }
}
