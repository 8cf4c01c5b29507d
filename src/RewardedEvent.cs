/*
 * A serializable UnityEvent taking three strings and an int, so inspectors can wire it.
 */
using UnityEngine.Events;

[System.Serializable]
public class RewardedEvent : UnityEvent<string, string, string, int>
{
}
