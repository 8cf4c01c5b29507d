/*
 * A UnityEvent carrying one float, serializable so it can be set in the Inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class SpawnEvent : UnityEvent<float>
{
}
