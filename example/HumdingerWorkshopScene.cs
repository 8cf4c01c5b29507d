// The HumdingerWorkshopScene, built in code: the current car with the equipped humdinger on its
// fixture, turned to show it (HumdingerLoader, HumdingerWorkshopCarPosition), a toggle that shows or
// hides them (HumdingerSelector), the wallet, the arrows, name, description, price and buy button
// (HumdingerWorkshop), the store alert and the buttons back and to the game.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class HumdingerWorkshopScene
{
    // The car's turn that shows each fixture point (the model's nose points along +z, away from the camera).
    private static readonly Vector3[] Poses =
    {
        new Vector3(60f, 0f, 0f), new Vector3(-60f, 0f, 0f), new Vector3(0f, 150f, 0f), new Vector3(0f, -30f, 0f),
        new Vector3(0f, 90f, 0f), new Vector3(45f, 30f, 0f), new Vector3(-45f, 30f, 0f), new Vector3(-45f, -30f, 0f),
    };

    public static void Build()
    {
        var container = Common.Container();
        var camera = B.Go("WorkshopCamera").At(0f, 2f, -8f);
        camera.tag = "MainCamera";
        camera.Add<Camera>();

        // The loader is added before the car loader, so it starts first and hears CarLoaded.
        var stage = B.Go("HumdingerStage");
        var loader = stage.Add<HumdingerLoader>("_gameState", Assets.GameState, "_showHumdingerAnimationsOnLoad", true);
        var poses = new HumdingerWorkshopCarPosition.FixturePose[Poses.Length];
        for (int i = 0; i < poses.Length; i++) poses[i] = new HumdingerWorkshopCarPosition.FixturePose { FixturePoint = (CarFixturePoint)i, Rotation = Poses[i] };
        stage.Add<HumdingerWorkshopCarPosition>("_poses", poses);
        Host.Set(loader, "_carLoader", stage.Add<CarResourceLoader>("_gameState", Assets.GameState));

        var ui = B.Ui("HumdingerCanvas", null).Add<Canvas>().transform;
        Common.Wallet(ui);
        var workshop = B.Go("HumdingerWorkshop").Add<HumdingerWorkshop>();
        Common.Button("LeftArrow", ui, workshop.SelectPreviousHumdinger);
        Common.Button("RightArrow", ui, workshop.SelectNextHumdinger);
        var coinTexts = new List<Text>();
        var gemTexts = new List<Text>();
        var buyPanel = B.Ui("BuyPanel", ui);
        var price = CarWorkshopScene.Price("HumdingerPrice", buyPanel.transform, coinTexts, gemTexts);
        Common.Button("BuyHumdinger", buyPanel.transform, workshop.BuySelectedHumdinger);
        Host.Set(workshop, "_gameState", Assets.GameState, "_humdingerLoader", loader, "_storeAlertPanel", CarWorkshopScene.StoreAlert(ui, container, coinTexts, gemTexts),
            "_nameText", B.Text("HumdingerName", ui), "_descriptionText", B.Text("HumdingerDescription", ui), "_price", price, "_buyPanel", buyPanel);
        var selector = ui.gameObject.Add<HumdingerSelector>("_humdinger", loader);
        var toggle = B.Toggle("HumdingerToggle", ui, true);
        B.On(toggle.onValueChanged, (UnityAction<bool>)selector.SetHumdingerActive);
        Common.Label("BackText", Common.Button("BackButton", ui, container.OpenPreviousScene).transform, "[back]");
        Common.Label("PlayText", Common.Button("PlayButton", ui, container.OpenGameScene).transform, "[play]");
        Common.Button("CarWorkshopButton", ui, container.OpenWorkshopCarScene);
    }
}
