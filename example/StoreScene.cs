// The StoreScene, built in code.
using UnityEngine;

public static class StoreScene
{
    public static void Build()
    {
    }
}
