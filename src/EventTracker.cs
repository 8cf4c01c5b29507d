using System;

/// <summary>
/// Hands every tracked game event to the analytics and tells listeners its name.
/// </summary>
public static class EventTracker
{
    public static event Action<string> Emitted;

    public static void Emit(string eventName)
    {
        FlurryWrapper.logEvent(eventName);
        OnEmitted(eventName);
    }

    public static void Emit(string eventName, float value)
    {
        FlurryWrapper.logEvent(eventName, value);
        OnEmitted(eventName);
    }

    private static void OnEmitted(string eventName)
    {
        if (Emitted != null)
        {
            Emitted(eventName);
        }
    }
}
