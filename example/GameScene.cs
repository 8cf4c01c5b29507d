// The GameScene, built in code.
using UnityEngine;

public static class GameScene
{
    public static void Build()
    {
    }
}
