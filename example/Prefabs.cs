// The models and prefabs that the scenes load or spawn: cars, humdingers, caravans and props.
using UnityEngine;

public static class Prefabs
{
    public static void Create()
    {
        // Written by the game scene's builder.
    }
}
