// The DebugScene, built in code.
using UnityEngine;

public static class DebugScene
{
    public static void Build()
    {
    }
}
