/*
 * Looks up point costs per level with the level clamped, so with costs {10, 20, 30}, level 5 costs
 * 30.
 */
using UnityEngine;

public class PerformancePointCosts : ScriptableObject
{
    [SerializeField]
    private int[] PointCosts;

    public int GetPointCost(int level)
    {
        return PointCosts[Mathf.Clamp(level, 0, PointCosts.Length - 1)];
    }
}
