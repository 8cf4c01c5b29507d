// Frame loop shared by the plug-in stand-ins: ticks the tweens and gives the services' answers on later frames.
using System;
using System.Collections;
using UnityEngine;

internal sealed class PluginRunner : MonoBehaviour
{
    private static PluginRunner s_instance;

    internal static void Ensure()
    {
        if (s_instance)
        {
            return;
        }
        var go = new GameObject("PluginRunner");
        go.hideFlags = HideFlags.HideInHierarchy;
        DontDestroyOnLoad(go);
        s_instance = go.AddComponent<PluginRunner>();
    }

    // Runs the action on the next frame, as a remote service's answer arrives.
    internal static void Later(Action action)
    {
        Ensure();
        s_instance.StartCoroutine(NextFrame(action));
    }

    private static IEnumerator NextFrame(Action action)
    {
        yield return null;
        action();
    }

    private void Update()
    {
        Go.Tick(GoUpdateType.Update, Time.deltaTime);
        Go.Tick(GoUpdateType.TimeScaleIndependentUpdate, Time.unscaledDeltaTime);
    }

    private void LateUpdate()
    {
        Go.Tick(GoUpdateType.LateUpdate, Time.deltaTime);
    }

    private void FixedUpdate()
    {
        Go.Tick(GoUpdateType.FixedUpdate, Time.fixedDeltaTime);
    }
}
