// Starts the game as the engine's player does: registers the scenes in build order, makes the
// assets, and loads the first scene.
using UnityEngine;

public static class Startup
{
    public const string Menu = "Menu", Game = "Game", CarWorkshop = "CarWorkshop", HumdingerWorkshop = "HumdingerWorkshop", Store = "Store", Debug = "Debug";

    /// <summary>A fresh start on the save files under dataPath (null: the default folder).</summary>
    public static void Run(string dataPath = null)
    {
        Host.Reset();
        if (dataPath != null) Host.DataPath = dataPath;
        // The project's script execution order: the car resets (enabling the launcher, which fixes
        // the piston to the model's tail) after the car's model has loaded.
        Host.SetExecutionOrder(typeof(CarController), 100);
        Host.RegisterScene(Menu, MenuScene.Build);
        Host.RegisterScene(Game, GameScene.Build);
        Host.RegisterScene(CarWorkshop, CarWorkshopScene.Build);
        Host.RegisterScene(HumdingerWorkshop, HumdingerWorkshopScene.Build);
        Host.RegisterScene(Store, StoreScene.Build);
        Host.RegisterScene(Debug, DebugScene.Build);
        Host.Hold(() =>
        {
            Assets.Create();
            Prefabs.Create();
            HumdingerPrefabs.Create();
        });
        Host.LoadScene(Menu);
    }
}
