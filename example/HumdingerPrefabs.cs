// The humdinger prefabs, one of each kind, registered under their resource names.
using UnityEngine;

public static class HumdingerPrefabs
{
    public static void Create()
    {
    }
}
