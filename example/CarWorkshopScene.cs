// The CarWorkshopScene, built in code: the car (drag to turn it), the wallet, the arrows, name,
// weight, price and buy button, the four performance panes with the points pane, the store alert
// with its video offers, the buy-car tutorial and the buttons to the other scenes.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class CarWorkshopScene
{
    /// <summary>
    /// Registered below from a placeholder Garage object only when Resources cannot load it, so a
    /// real garage resource takes precedence.
    /// </summary>
    private const string GaragePath = "Workshop/Garage";
    /// <summary>
    /// Parallel with opens in Build: index i names pane i and picks the stat its buy button opens.
    /// </summary>
    private static readonly string[] Stats = { "Suspension", "Tires", "Acceleration", "Chassis" };

    /// <summary>
    /// Creates the workshop, loader and points pane first because the buttons take their methods as
    /// listeners. It then wires the UI and sets the workshop's own fields last, once the store
    /// alert, price and panes it needs exist.
    /// </summary>
    public static void Build()
    {
        var container = Common.Container();
        var state = Assets.GameState;
        var camera = B.Go("WorkshopCamera").At(0f, 2f, -8f);
        camera.tag = "MainCamera";
        if (Resources.Load<Transform>(GaragePath) == null) Host.RegisterResource(GaragePath, B.Go("Garage"));
        B.Go("GarageModel").Add<LoadModelResource>("_path", GaragePath);
        var loader = B.Go("CarLoader").Add<CarResourceLoader>("_gameState", state);
        var workshop = B.Go("Workshop").Add<CarWorkshop>();
        var points = B.Go("Points").Add<PointsPane>();

        var ui = B.Ui("WorkshopCanvas", null).Add<Canvas>().transform;
        var spinner = B.Ui("CarSpinner", ui).At(960f, 540f);
        spinner.Add<MockImage>();
        // Dragging the spinner turns the CarLoader object's transform.
        spinner.Add<DragSpinner>("_targetTransform", loader.transform);
        // The inner Add runs first, so the Camera exists before the matcher that receives it.
        camera.Add<CameraViewportMatchUI>("_camera", camera.Add<Camera>(), "_uiElementToMatch", spinner.transform);
        B.Ui("EditorGuide", ui).Add<RemoveRuntime>();
        Common.Wallet(ui);
        var carName = B.Text("CarName", ui);
        var weight = B.Text("CarWeight", ui).gameObject.Add<WeightClass>();
        var left = Common.Button("LeftArrow", ui, workshop.SelectPreviousCar);
        var right = Common.Button("RightArrow", ui, workshop.SelectNextCar);
        // Filled by every Price call, the car's and each pane's, and copied into the store alert,
        // which must therefore be built after all five.
        var coinTexts = new List<Text>();
        var gemTexts = new List<Text>();
        var buyPanel = B.Ui("BuyPanel", ui);
        var price = Price("CarPrice", buyPanel.transform, coinTexts, gemTexts);
        var buy = Common.Button("BuyCar", buyPanel.transform, workshop.BuySelectedCar);

        // The panes: each buy button picks its stat, then buys a point for it.
        var upgrade = B.Ui("UpgradePanel", ui);
        // Same order as Stats: suspension, tires, acceleration, chassis.
        UnityAction[] opens = { points.OpenSuspension, points.OpenTires, points.OpenAcceleration, points.OpenChassis };
        var panes = new PerformancePane[4];
        var infos = new PerformanceInfo[4];
        for (int i = 0; i < 4; i++)
        {
            var s = Stats[i];
            var pane = B.Ui(s + "Pane", upgrade.transform);
            var meterGo = B.Ui(s + "Meter", pane.transform);
            // The fill curve maps a level from 0 to 10 straight onto 0 to 1, so level 5 fills half
            // the meter.
            var meter = meterGo.Add<UpgradeMeter>("_currentText", Common.Label(s + "Level", pane.transform, "[workshoplevel]"), "_radialOverlay", B.Ui("Fill", meterGo.transform).Add<Image>(),
                "_radialRangeImage", meterGo.Add<Image>(), "_fillAmountLookup", B.Curve(0f, 0f, 10f, 1f));
            var buyPoint = Common.Button("Buy" + s, pane.transform, opens[i], points.BuyPoint);
            panes[i] = pane.Add<PerformancePane>("_meter", meter, "_buyButton", buyPoint, "_price", Price(s + "Price", buyPoint.transform, coinTexts, gemTexts),
                "_maxedOutLabel", Common.Label(s + "Maxed", pane.transform, "[workshopmaxed]"));
            // Each info ties the pane to its own meter and info panel for the points pane.
            infos[i] = new PerformanceInfo { PanelTransition = B.Ui(s + "Info", ui).Add<PanelTransition>(), Meter = meter, PerformancePane = panes[i] };
        }
        var popup = B.Ui("PointsPopup", ui, false);
        B.On<bool>(Common.Button("PointsDone", popup.transform).onClick, points.Open, false);
        Host.Set(points, "_gameState", state, "_carWorkshop", workshop, "_pane", popup, "_backgroundBlocker", B.Ui("PointsBlocker", ui).Add<PanelTransition>(),
            "_pointsCosts", Assets.PointCosts, "_infos", infos, "_onApply", Common.Event(workshop.ResetPerformancePanes));

        // Built after every price exists, since it copies the coin and gem text lists; the points
        // pane gets it once it is built.
        var storeAlert = StoreAlert(ui, container, coinTexts, gemTexts);
        Host.Set(points, "_storeAlertPanel", storeAlert);

        Common.Button("MenuButton", ui, container.OpenMenuScene);
        Common.Button("PlayButton", ui, container.OpenGameScene);
        Common.Button("HumdingerButton", ui, container.OpenWorkshopHumdingerScene);
        Common.Button("StoreButton", ui, container.OpenStoreScene);

        // The buy-car tutorial: once the wallet holds the second car's price.
        var named = new List<TextLocalizer>();
        // The first three panels add their texts to named, which becomes the sequence's
        // _textsWithCarName; the success panel passes null and is left out.
        var tutorial = B.Go("Tutorial");
        var phase = B.Go("BuyCarPhase", tutorial.transform);
        var sequence = B.Go("BuyCarTutorial", phase.transform).Add<BuyCarTutorialSequence>("_gameState", state, "_carWorkshop", workshop, "_wallet", Assets.Wallet,
            "_carProperties", Assets.Cars[1], "_buyButton", buy, "_leftArrow", left, "_rightArrow", right,
            "_activatePanel", TutorialPanel("TutorialActivate", ui, "[tutbuycar]", named), "_browsePanel", TutorialPanel("TutorialBrowse", ui, "[tutbuycarbrowse]", named),
            "_buyPanel", TutorialPanel("TutorialBuy", ui, "[tutbuycarbuy]", named), "_successPanel", TutorialPanel("TutorialSuccess", ui, "[tutbuycardone]", null));
        Host.Set(sequence, "_textsWithCarName", named.ToArray());
        // One phase holding the one buy-car sequence.
        tutorial.Add<InGameTutorialManager>("_tutorialPhases", new[] { phase.Add<TutorialPhase>("_sequences", new[] { sequence }) });

        // Set last because it needs the store alert, price, panels and panes made above.
        Host.Set(workshop, "_gameState", state, "_carLoader", loader, "_storeAlertPanel", storeAlert, "_pointCosts", Assets.PointCosts, "_nameText", carName,
            "_weightClass", weight, "_price", price, "_buyPanel", buyPanel, "_upgradePanel", upgrade, "_performancePanes", panes);
    }

    /// <summary>The store alert, with the rewarded videos that pay coins (both workshops).</summary>
    public static StoreAlertPanel StoreAlert(Transform ui, GameControllerContainer container, List<Text> coinTexts, List<Text> gemTexts)
    {
        // The alert is a Panel with a blocker behind it, a rewarded video ad and a second ad
        // button; both ad paths hide the alert.
        var blocker = B.Ui("StoreAlertBlocker", ui).Add<PanelTransition>();
        GameObject content;
        var alert = Panel("StoreAlert", ui, out content);
        var storeAlert = alert.gameObject.Add<StoreAlertPanel>();
        var background = content.Add<Image>();
        Common.Label("StoreAlertText", content.transform, "[workshopalert]");
        var video = B.Ui("VideoOffer", content.transform);
        Common.Label("VideoOfferText", video.transform, "[workshopvideo]");
        // Hides the alert once its ad has been shown.
        var rewarded = alert.gameObject.Add<RewardedVideoAd>("_wallet", Assets.Wallet, "_onShowedAd", Common.Event(storeAlert.Hide));
        Common.Button("WatchVideo", video.transform, rewarded.ShowVideo);
        var fuseReward = new RewardedEvent();
        // Each completed reward adds a fixed 100 coins.
        B.On<int>(fuseReward, Assets.Wallet.AddCoins, 100);
        var adShown = new Button.ButtonClickedEvent();
        B.On(adShown, (UnityAction)storeAlert.Hide);
        var fuseButton = B.Ui("WatchFuseVideo", video.transform).Add<AdButton>("_onClick", adShown);
        alert.gameObject.Add<FuseRewardedAd>("_adButtons", new[] { fuseButton }, "_zone", Assets.RewardedZone, "_onRewardedComplete", fuseReward);
        Common.Button("StoreAlertStore", content.transform, container.OpenStoreScene);
        Common.Button("StoreAlertClose", content.transform, storeAlert.Hide);
        // The price texts are copied into arrays here, so texts added to the lists after this call
        // are not part of the alert.
        Host.Set(storeAlert, "_panelTransition", alert, "_blockerPanelTransition", blocker, "_rewardedVideoAd", rewarded, "_videoAdPanel", video,
            "_alertPanelTransform", alert.transform, "_defaulPriceColorSet", Assets.PriceColors, "_insufficientPriceColorSet", Assets.PriceColorsShort,
            "_coinTexts", coinTexts.ToArray(), "_gemsTexts", gemTexts.ToArray(), "_backgroundImages", new[] { background });
        return storeAlert;
    }

    /// <summary>
    /// A UnityEvent with one persistent listener bound to a fixed argument, such as
    /// content.SetActive with true.
    /// </summary>
    private static UnityEvent Ev<T>(UnityAction<T> call, T argument)
    {
        var e = new UnityEvent();
        B.On(e, call, argument);
        return e;
    }

    /// <summary>A panel whose content shows and hides with it (the animation's part); hidden at start.</summary>
    private static PanelTransition Panel(string name, Transform parent, out GameObject content)
    {
        // Only the child content is switched: showing calls content.SetActive(true) and hiding
        // calls SetActive(false), while the panel object itself is never deactivated and can run
        // its transition.
        var go = B.Ui(name, parent);
        content = B.Ui(name + "Content", go.transform);
        return go.Add<PanelTransition>("_startTrigger", PanelTransition.PanelTransitionTrigger.Hide,
            "_onShow", Ev<bool>(content.SetActive, true), "_onHide", Ev<bool>(content.SetActive, false));
    }

    /// <summary>
    /// A hidden panel whose text shows tag; the text goes into named unless named is null.
    /// </summary>
    private static PanelTransition TutorialPanel(string name, Transform parent, string tag, List<TextLocalizer> named)
    {
        GameObject content;
        var panel = Panel(name, parent, out content);
        var text = Common.Label(name + "Text", content.transform, tag);
        if (named != null) named.Add(text);
        return panel;
    }

    /// <summary>
    /// Returns a Price with coin and gem panels. Their Text components are added to the shared
    /// lists, found with GetComponent because Label returns the TextLocalizer on the same object.
    /// </summary>
    public static Price Price(string name, Transform parent, List<Text> coinTexts, List<Text> gemTexts)
    {
        var go = B.Ui(name, parent);
        var coins = B.Ui(name + "CoinPanel", go.transform);
        var gems = B.Ui(name + "GemPanel", go.transform);
        var coinText = Common.Label(name + "Coins", coins.transform, "[pricecoins]");
        var gemText = Common.Label(name + "Gems", gems.transform, "[pricegems]");
        coinTexts.Add(coinText.GetComponent<Text>());
        gemTexts.Add(gemText.GetComponent<Text>());
        return go.Add<Price>("_coinPanel", coins, "_gemsPanel", gems, "_coinText", coinText, "_gemsText", gemText);
    }
}
