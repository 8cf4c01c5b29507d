// The HumdingerWorkshopScene, built in code.
using UnityEngine;

public static class HumdingerWorkshopScene
{
    public static void Build()
    {
    }
}
