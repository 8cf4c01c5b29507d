/*
 * Serializable structs, so Unity can edit and store lists of them, each pairing a weight with
 * either an action or a prefab.
 */
using UnityEngine;

[System.Serializable]
internal struct RandomPair
{
    public int Weight;

    public BaseAction Action;
}

[System.Serializable]
internal struct SpawnPair
{
    public Transform Prefab;

    public int Weight;
}
