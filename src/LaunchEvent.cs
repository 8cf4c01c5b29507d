/*
 * A serializable UnityEvent carrying two floats and a bool, editable in the Inspector.
 */
using System;
using UnityEngine.Events;

[Serializable]
public class LaunchEvent : UnityEvent<float, float, bool>
{
}
