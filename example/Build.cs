// Small helpers that build the scenes' objects in code, as the editor would leave them.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class B
{
    /// <summary>A new GameObject under parent (null: a root), with components added and their fields set.</summary>
    public static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>A UI object (with a RectTransform) under parent.</summary>
    public static GameObject Ui(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    public static GameObject At(this GameObject go, float x, float y, float z = 0f)
    {
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>Adds a component and sets its serialized fields: name, value, name, value...</summary>
    public static T Add<T>(this GameObject go, params object[] fields) where T : Component
    {
        var c = go.GetComponent<T>();
        if (c == null || typeof(T) == typeof(AudioSource)) c = go.AddComponent<T>();
        return Host.Set(c, fields);
    }

    /// <summary>A ScriptableObject asset with its fields set.</summary>
    public static T Asset<T>(string name, params object[] fields) where T : ScriptableObject
    {
        var asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        return Host.Set(asset, fields);
    }

    public static Text Text(string name, Transform parent, string text = "")
    {
        var t = Ui(name, parent).Add<Text>();
        t.text = text;
        return t;
    }

    /// <summary>A button whose onClick calls the given methods, wired as the editor does.</summary>
    public static Button Button(string name, Transform parent, params UnityAction[] onClick)
    {
        var button = Ui(name, parent).Add<Button>();
        foreach (var call in onClick) button.onClick.AddPersistentListener(call);
        return button;
    }

    public static Toggle Toggle(string name, Transform parent, bool isOn)
    {
        var toggle = Ui(name, parent).Add<Toggle>();
        toggle.isOn = isOn;
        toggle.graphic = Ui("Checkmark", toggle.transform).Add<Image>();
        return toggle;
    }

    /// <summary>Wires listeners to an event, as the editor does.</summary>
    public static void On(UnityEventBase evt, params Delegate[] calls)
    {
        foreach (var call in calls) evt.AddPersistentListener(call);
    }

    /// <summary>Wires a listener with a fixed argument (e.g. SetActive(false)).</summary>
    public static void On<T>(UnityEventBase evt, UnityAction<T> call, T argument) { evt.AddPersistentListener(call, argument); }

    /// <summary>A bool property's setter, as the editor wires one to an event.</summary>
    public static UnityAction<bool> Setter(object target, string property)
    {
        return (UnityAction<bool>)Delegate.CreateDelegate(typeof(UnityAction<bool>), target, "set_" + property);
    }

    /// <summary>A curve through (time, value) pairs, straight between keys.</summary>
    public static AnimationCurve Curve(params float[] timesAndValues)
    {
        var keys = new Keyframe[timesAndValues.Length / 2];
        for (int i = 0; i < keys.Length; i++) keys[i] = new Keyframe(timesAndValues[2 * i], timesAndValues[2 * i + 1]);
        for (int i = 0; i + 1 < keys.Length; i++)
        {
            float slope = (keys[i + 1].value - keys[i].value) / (keys[i + 1].time - keys[i].time);
            keys[i].outTangent = slope;
            keys[i + 1].inTangent = slope;
        }
        return new AnimationCurve(keys);
    }

    /// <summary>A blank sound.</summary>
    public static AudioClip Clip(string name) { return AudioClip.Create(name, 4410, 1, 44100, false); }

    /// <summary>A renderer with a box of the given size around the object (the model's bounds).</summary>
    public static MeshRenderer Mesh(GameObject go, float w, float h, float d = 2f)
    {
        var r = go.Add<MeshRenderer>();
        r.bounds = new Bounds(go.transform.position, new Vector3(w, h, d));
        return r;
    }
}
