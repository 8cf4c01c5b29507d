// The player at the screen: taps, toggles, drags and presses objects by name, as the event system
// would call their handlers, and reads what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player
{
    /// <summary>Runs one command line and returns what it shows.</summary>
    public static string Command(string line)
    {
        // Splitting with RemoveEmptyEntries and joining with single spaces turns "click  Play
        // Button" into the name "Play Button". The line must not be blank, since words[0] is read;
        // Main skips blank lines.
        var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string arg = string.Join(" ", words.Skip(1));
        float number;
        switch (words[0])
        {
            case "wait":
                // The invariant culture makes "0.5" parse the same whatever the machine's locale.
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) return "wait needs seconds";
                Host.Run(number);
                return "waited " + arg + " s";
            case "click": return Click(arg);
            case "toggle": return Toggle(arg);
            case "drag":
                // The last word is DX and every word between the command and DX is the name. For
                // example, "drag Big Lever 120" drags "Big Lever" by 120.
                if (words.Length < 3 || !float.TryParse(words.Last(), NumberStyles.Float, CultureInfo.InvariantCulture, out number)) return "drag needs NAME DX";
                return Drag(string.Join(" ", words.Skip(1).Take(words.Length - 2)), number);
            // Press and release reach only handlers on the named object itself, through Pointer
            // and Handlers.
            case "press": return Pointer<IPointerDownHandler>(arg, (h, e) => h.OnPointerDown(e), "pressed ");
            case "release": return Pointer<IPointerUpHandler>(arg, (h, e) => h.OnPointerUp(e), "released ");
            case "key":
                KeyCode key;
                // Enum.TryParse without an ignore-case flag is case-sensitive, so "Space" parses
                // but "space" does not.
                if (!Enum.TryParse(arg, out key)) return "no key " + arg;
                Host.PressKey(key);
                // One frame is run after the key press so that scripts can see it before the
                // command returns.
                Host.Frame();
                return "pressed key " + arg;
            case "screen": return Screen();
            case "load":
                Application.LoadLevel(arg);
                Host.Frame();
                // The scene name is compared after one frame; if the name did not load,
                // loadedLevelName is unchanged and "no scene" is reported.
                return Application.loadedLevelName == arg ? "loaded " + arg : "no scene " + arg;
            case "quit":
                Host.Quit();
                return "bye";
            default: return "unknown command " + words[0];
        }
    }

    private static GameObject Find(string name)
    {
        // If several objects share the name, the first one in Host.Find's order wins; if there is
        // none, the result is null.
        return Host.Find<Transform>().Select(t => t.gameObject).FirstOrDefault(go => go.name == name);
    }

    private static List<T> Handlers<T>(GameObject go)
    {
        // Child components are filtered back to those on go itself, so handlers on its children
        // are never called.
        return go.GetComponentsInChildren<MonoBehaviour>().Where(c => c.gameObject == go && c is T).Cast<T>().ToList();
    }

    public static string Click(string name)
    {
        var button = Host.Find<Button>().FirstOrDefault(b => b.name == name);
        if (button == null) return "no button " + name;
        // Both checks are made first, so a disabled or non-interactable button reports why instead
        // of being clicked.
        if (!button.interactable || !button.enabled) return name + " can't be tapped";
        // A new PointerEventData defaults to the left button, which is the one
        // Button.OnPointerClick responds to.
        button.OnPointerClick(new PointerEventData(null));
        return "clicked " + name;
    }

    public static string Toggle(string name)
    {
        var toggle = Host.Find<Toggle>().FirstOrDefault(t => t.name == name);
        if (toggle == null) return "no toggle " + name;
        // There is no interactable check here. A toggle that ignores the click is still reported
        // with its unchanged state.
        toggle.OnPointerClick(new PointerEventData(null));
        return name + (toggle.isOn ? " on" : " off");
    }

    private static PointerEventData Touch(GameObject go)
    {
        var world = go.transform.position;
        // Without a main camera, the touch lands at the centre of the screen.
        var screen = Camera.main != null ? (Vector2)Camera.main.WorldToScreenPoint(world) : new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
        // The object's world position is also put in pointerCurrentRaycast, for handlers that read
        // it from the raycast.
        return new PointerEventData(null) { position = screen, pointerCurrentRaycast = new RaycastResult { worldPosition = world } };
    }

    /// <summary>Drags on the named object by dx screen pixels: begin, ten drag steps a frame apart, end.</summary>
    public static string Drag(string name, float dx)
    {
        var go = Find(name);
        if (go == null || Handlers<IDragHandler>(go).Count == 0) return "nothing to drag named " + name;
        var e = Touch(go);
        Handlers<IPointerDownHandler>(go).ForEach(h => h.OnPointerDown(e));
        Handlers<IBeginDragHandler>(go).ForEach(h => h.OnBeginDrag(e));
        // Each of the ten steps runs a frame first, then moves by a tenth of dx. For example, dx
        // 120 gives deltas of 12 and a total move of 120 pixels.
        for (int i = 0; i < 10; i++)
        {
            Host.Frame();
            e.delta = new Vector2(dx / 10f, 0f);
            e.position += e.delta;
            Handlers<IDragHandler>(go).ForEach(h => h.OnDrag(e));
        }
        // End-drag and pointer-up get the same event, which now holds the final position and the
        // last delta.
        Handlers<IEndDragHandler>(go).ForEach(h => h.OnEndDrag(e));
        Handlers<IPointerUpHandler>(go).ForEach(h => h.OnPointerUp(e));
        return "dragged " + name;
    }

    private static string Pointer<T>(string name, Action<T, PointerEventData> call, string done)
    {
        var go = Find(name);
        // A missing object gives an empty list, so it gets the same reply as an object with no
        // matching handler.
        var handlers = go == null ? new List<T>() : Handlers<T>(go);
        if (handlers.Count == 0) return "nothing to press named " + name;
        var e = Touch(go);
        handlers.ForEach(h => call(h, e));
        return done + name;
    }

    /// <summary>Every active text, and every active button with whether it can be tapped.</summary>
    public static string Screen()
    {
        // The first line is the loaded level's name in brackets; each item after it goes on its
        // own indented line.
        var sb = new StringBuilder("[" + Application.loadedLevelName + "]");
        foreach (var t in Host.Find<Text>())
            if (t.enabled && t.text.Length > 0) sb.Append("\n  ").Append(t.name).Append(": ").Append(t.text.Replace("\n", " / "));
        foreach (var b in Host.Find<Button>())
            sb.Append("\n  <").Append(b.name).Append(b.interactable && b.enabled ? ">" : "> (can't be tapped)");
        foreach (var t in Host.Find<Toggle>())
            sb.Append("\n  <").Append(t.name).Append(t.isOn ? "> on" : "> off");
        return sb.ToString();
    }
}
