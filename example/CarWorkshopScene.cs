// The CarWorkshopScene, built in code.
using UnityEngine;

public static class CarWorkshopScene
{
    public static void Build()
    {
    }
}
