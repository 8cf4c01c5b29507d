// The GameScene, built in code: the camera following the car, the ground chunks, the caravan spawners,
// the ramp and launcher with the launch pad the player drags, the car rig, the HUD, the pause,
// game-over, last-hope, challenge and store-alert panels, the in-game tutorials, the ads, the
// leaderboards' markers and the sharing.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class GameScene
{
    /// <summary>
    /// Shared x for the car rig: the car, launch pad, spin pad, start position and camera left
    /// limit all pass StartX to At, the piston StartX - 2.5 = -16.5 and the drag limit StartX - 8 =
    /// -22, while the launch position (-10) and ramp start (-8) are fixed numbers, so moving StartX
    /// shifts the drag range but not the ramp.
    /// </summary>
    private const float StartX = -14f;

    /// <summary>
    /// Creates the objects first and wires the ones that need later objects afterwards through
    /// Host.Set, such as the drag launcher's car transform or the rewarded video's showed-ad event,
    /// so a Host.Set call cannot move above the declaration of the object it passes.
    /// </summary>
    public static void Build()
    {
        var state = Assets.GameState;
        // Both events go into the container; the pause panel listens to them further down, showing
        // itself, refreshing its stats and checking its ad button on paused, and hiding on
        // resumed.
        UnityEvent paused = new UnityEvent(), resumed = new UnityEvent();
        var container = Common.Container(paused, resumed);
        // setPaused is the container's IsPaused setter; the Pause button hands it true and the
        // Resume button false.
        var setPaused = B.Setter(container, "IsPaused");
        // One ads session manager is shared by the pause and game-over ad buttons, the store
        // alert's rewarded video, and the car rig, which reports each launch and landing to it.
        var ads = B.Go("Ads").Add<AdsSessionManager>();

        // The camera keeps the floor low and the car a quarter in; it pushes the caravan spawn manager along.
        var cam = B.Go("MainCamera").At(-4f, 7f, -20f);
        cam.tag = "MainCamera";
        var camera = cam.Add<Camera>();
        cam.Add<FastDecalsRenderer>();
        cam.Add<GradingColorLookup>("shader", Shader.Find("Hidden/GradingColorLookup"), "_lookupTable", new Texture2D(16, 16));
        var cameraController = cam.Add<CameraController>();
        var rightLimit = B.Go("RightLimit", cam.transform);
        // RightLimit hangs under the camera, so it moves with it; it becomes the spawn manager's
        // right limit, while the left limit stays under the spawn manager.
        rightLimit.Add<PositionAtCameraExtreme>("_cameraController", cameraController);
        var lights = B.Go("Lights");
        // The main and fill lights are made as children of Lights inside this call and passed
        // straight in, with a warm main colour and a bluish fill colour.
        lights.Add<LightManager>("_ambientMax", Color.white, "_fillColor", new Color(0.6f, 0.7f, 1f, 1f), "_mainColor", new Color(1f, 0.95f, 0.8f, 1f),
            "_mainLight", B.Go("MainLight", lights.transform).Add<Light>(), "_fillLight", B.Go("FillLight", lights.transform).Add<Light>());
        var sky = B.Go("Sky").At(-4f, 30f, 200f);
        B.Mesh(sky, 2000f, 400f, 1f);
        // The sky follows the camera with a damp of 0.05 and copies its rotation; the clamp bounds
        // y to 30..300 and z to 150..250, while x only gets ±1e6, so it can keep up with the car
        // over the whole run.
        sky.Add<CameraFollow>("target", cam.transform, "followDamp", 0.05f);
        sky.Add<ClampPosition>("_minPos", new Vector3(-1e6f, 30f, 150f), "_maxPos", new Vector3(1e6f, 300f, 250f));
        sky.Add<CopyRotation>("_sourceTransform", cam.transform);
        B.Go("Clouds", sky.transform).Add<TempMover>("_speed", 0.1f, "_radius", 20f);
        var ground = B.Go("Ground");
        // The relay is the ground's hook for the car rig: the reset event calls its OnReset and
        // the launched event its StartChunkSpawning.
        var relay = ground.Add<ChunkSpawnerMessageRelay>();
        // The road's ChunkSpawner begins from the start chunk, with At(-100, 0), and uses the game
        // camera; Floor stays an empty transform that the camera controller gets as its floor.
        B.Go("Road", ground.transform).At(-100f, 0f).Add<ChunkSpawner>("_startChunk", Prefabs.StartChunk, "_camera", camera);
        var floor = B.Go("Floor", ground.transform);

        // Caravans: one group on the ground (rarest first, one per slot), one flying; seeded, pooled.
        var manager = B.Go("CaravanSpawnManager").At(-4f, 0f);
        var spawnManager = manager.Add<CaravanSpawnManager>();
        // groups[0] holds every ground spawner and groups[1], given y 11, the single air spawner.
        var groups = new[] { B.Go("GroundCaravans", manager.transform), B.Go("AirCaravans", manager.transform).At(0f, 11f) };
        // 101 pairs in 202 slots: each even slot holds i * 60 and each odd slot alternates 1 and
        // 0.6, so the pairs read (0, 1), (60, 0.6), (120, 1) up to (6000, 1); every spawner shares
        // this one periodic curve.
        var waves = new float[202];
        for (int i = 0; i < 101; i++)
        {
            waves[2 * i] = i * 60f;
            waves[2 * i + 1] = i % 2 == 0 ? 1f : 0.6f;
        }
        var periodic = B.Curve(waves);
        // One spawner per ground caravan plus one at the last index, which the loop treats as the
        // flying caravan; spawners[0], the first ground caravan, becomes the spawn manager's most
        // front spawner.
        var spawners = new CaravanSpawner[Prefabs.Caravans.Length + 1];
        for (int i = 0; i < spawners.Length; i++)
        {
            bool air = i == Prefabs.Caravans.Length;
            float chance = air ? 0.2f : Prefabs.CaravanChances[i];
            var caravan = air ? Prefabs.FlyingCaravan : Prefabs.Caravans[i];
            // The base probability pairs are (0, 0), (50, 0), (80, chance), (3000, chance * 1.4):
            // for the flying caravan's 0.2 that is 0 up to 50, 0.2 at 80 and 0.28 at 3000. Only
            // the air spawner gets a vertical position variation of 1, and the priority is i * 10,
            // so the first ground caravan has 0 and the air spawner the largest value.
            spawners[i] = B.Go(caravan.name + "Spawner", groups[air ? 1 : 0].transform).At(80f, 0f).Add<CaravanSpawner>("_spawnManager", spawnManager,
                "_baseProbability", B.Curve(0f, 0f, 50f, 0f, 80f, chance, 3000f, chance * 1.4f), "_periodicProbability", periodic, "_caravan", caravan,
                "_positionVariation", new Vector2(0.5f, air ? 1f : 0f), "_spawnPriority", i * 10);
        }
        // Spawns are 6 apart, between the manager's LeftLimit child, At(-60, 0), and the camera's
        // RightLimit.
        Host.Set(spawnManager, "_distanceBetweendSpawns", 6f, "_leftLimit", B.Go("LeftLimit", manager.transform).At(-60f, 0f).transform,
            "_rightLimit", rightLimit.transform, "_mostFrontSpawner", spawners[0].transform);

        // The ramp swings; the launcher drags the car back from the start, the piston pushes it up the ramp.
        var launcher = B.Go("Launcher");
        // Returns the transform of a named child of the launcher given At(x, y); the ramp, piston,
        // start, drag limit, launch and ramp-start points all come from it.
        Func<string, float, float, Transform> point = (name, x, y) => B.Go(name, launcher.transform).At(x, y).transform;
        var ramp = point("Ramp", -8f, 0.5f);
        // The ramp rotation gets z 20 at its start and 50 at its end, with a frequency of 0.25;
        // the same component is handed to the drag launcher.
        var rampRotation = ramp.gameObject.Add<RampRotation>("_startRotation", new Vector3(0f, 0f, 20f), "_endRotation", new Vector3(0f, 0f, 50f), "_frequency", 0.25f);
        B.Go("RampModel", ramp).Add<LoadModelResource>("_path", "Models/Ramp");
        // The support follows the ramp as its pivot, 0.5 below it and 6 away horizontally.
        B.Go("RampSupport", launcher.transform).Add<RampPivotPosition>("_rampPivot", ramp, "_offset", new Vector3(0f, -0.5f, 0f), "_horizontalDistance", 6f);
        // The looping drag sound is created disabled and not playing on awake; the drag launcher
        // receives it together with volume pairs (0, 0), (20, 1) and pitch pairs (0, 0.8), (20,
        // 1.2).
        var dragSound = launcher.Add<AudioSource>("m_audioClip", B.Clip("DragLaunch"), "m_PlayOnAwake", false, "m_Loop", true);
        dragSound.enabled = false;
        // The launch pad's FullscreenInputHandler is shared: the drag launcher reads the drag from
        // it, and the humdinger controller gets the same handler.
        var pad = B.Ui("LaunchPad", null).At(StartX, 0f);
        pad.Add<MockImage>();
        var input = pad.Add<FullscreenInputHandler>();
        var launchEvent = new LaunchEvent();
        // Launch numbers: launch force pairs (0, 35), (1, 105); acceleration bonus (0, 1), (10,
        // 1.5); the angle bonus is 0 except a peak of 15 at 40, between 36 and 44. The ramp start
        // point, At(-8, 0.5), matches the ramp's own values.
        var dragLauncher = launcher.Add<DragLauncher>("_fullscreenInputHandler", input, "_gameState", state, "_pistonTransform", point("Piston", StartX - 2.5f, 0.5f),
            "_launchSfx", B.Clip("Launch"), "_hitRampSfx", B.Clip("HitRamp"), "_draglaunchAudioSource", dragSound, "_dragLaunchVolumeCurve", B.Curve(0f, 0f, 20f, 1f),
            "_dragLaunchPitchCurve", B.Curve(0f, 0.8f, 20f, 1.2f), "_camera", camera, "_startPositionTransform", point("StartPosition", StartX, 0f),
            "_draglimitPositionTransform", point("DragLimit", StartX - 8f, 0f), "_launchPositionTransform", point("LaunchPosition", -10f, 0f),
            "_rampStartPositionTransform", point("RampStart", -8f, 0.5f), "_rampTransform", ramp, "_rampRotation", rampRotation,
            "_accelerationBonus", B.Curve(0f, 1f, 10f, 1.5f), "_angleBonus", B.Curve(0f, 0f, 36f, 0f, 40f, 15f, 44f, 0f, 90f, 0f), "_launchForce", B.Curve(0f, 35f, 1f, 105f), "_onLaunch", launchEvent);
        dragLauncher.enabled = false; // enabled by the car's reset

        // The car: its model loads into ModelFixture (humdinger first), whose collider meets the caravans.
        var car = B.Go("Car").At(StartX, 0f);
        var controller = car.Add<CarController>();
        // These three are looked up on the car right after CarController is added rather than
        // added here; the rest of the build wires them, so they must be on the car at this point.
        var physics = car.GetComponent<CarPhysics>();
        var health = car.GetComponent<CarHealth>();
        var humdingers = car.GetComponent<HumdingerController>();
        var fixture = B.Go("ModelFixture", car.transform);
        // The fixture is turned 90° about y; it is the shadow's rotate transform, the spin
        // transform and the controller's car model fixture.
        fixture.transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
        // With a size of 3.5 by 1.2 and an offset of 0.6, the collider spans y 0 to 1.2 of the
        // fixture, so it sits on the car's base; the car loader and the car physics get this same
        // collider.
        var collider = fixture.Add<BoxCollider2D>("m_size", new Vector2(3.5f, 1.2f), "m_offset", new Vector2(0f, 0.6f));
        // The action context targets the car object and goes to the humdinger controller.
        var context = fixture.Add<ActionContext>("_targetGameObject", car);
        var crashDetection = fixture.Add<CaravanCrashDetection>();
        var humdingerLoader = fixture.Add<HumdingerLoader>("_gameState", state, "_humdingerController", humdingers);
        var carLoader = fixture.Add<CarResourceLoader>("_gameState", state, "_collider", collider);
        // The humdinger loader needs the car loader, so it is set once both exist.
        Host.Set(humdingerLoader, "_carLoader", carLoader);
        var carAnimator = car.Add<CarAnimator>("_carResourceLoader", carLoader);
        car.Add<CarShadow>("translateTransform", car.transform, "rotateTransform", fixture.transform, "_carResourceLoader", carLoader);
        var speedometer = car.Add<Speedometer>("_updateMode", AnimatorUpdateMode.AnimatePhysics);
        var carVisibility = B.Go("CarVisibility", car.transform);
        // CarVisibility carries a 4 by 2 mesh; the OffscreenObjectEnabler added to it with the HUD
        // targets the car marker.
        B.Mesh(carVisibility, 4f, 2f);

        // Leaderboards: the best distance's sign, the friends' markers (GameCenter removes itself, as written).
        var sign = B.Go("DistanceSign");
        var signBoard = B.Go("Sign", sign.transform).At(0f, 3f);
        B.Mesh(signBoard, 3f, 2f, 0.2f);
        signBoard.Add<VisibilityReporter>();
        // PositionDistanceSign is called from the game over's tallied event, with the stats
        // update.
        var signPositioner = sign.Add<DistanceSignPositioner>("_gameState", state, "_signObject", signBoard, "_distanceText", B.Text("DistanceSignText", signBoard.transform));
        // This canvas goes to GameCenter as the parent for the friends' score markers.
        var friends = B.Ui("FriendScores", null).At(0f, 3f).Add<Canvas>("m_Camera", camera);

        // The HUD: distance, speed, caravans, the challenge, the humdinger's energy, pause.
        var canvas = B.Ui("GameCanvas", null);
        canvas.Add<Canvas>("m_Camera", camera, "m_PlaneDistance", 10f);
        var ui = canvas.transform;
        Transform h;
        // The HUD is built active and not hidden at start; the game-over panel's show hides it,
        // and the tutorial manager gets it as its leading panel transition.
        var hud = Panel("HUD", ui, true, false, out h);
        var distance = Common.Label("Distance", h, "[gamedistance]");
        var speed = Common.Label("Speed", h, "[gamespeed]");
        speed.gameObject.Add<SpeedDisplay>("_speedometer", speedometer, "_text", speed);
        var caravans = Common.Label("Caravans", h, "[gamecaravans]");
        caravans.gameObject.Add<CrashedCaravans>("_gameState", state, "_text", caravans);
        // The Pause button's onClick goes to B.On with setPaused and true; the Resume button's
        // goes with false.
        B.On<bool>(Common.Button("Pause", h).onClick, setPaused, true);
        Common.Button("RandomLaunch", h, controller.RandomLaunch);
        var banner = B.Ui("ChallengeBanner", h);
        var progress = B.Ui("ChallengeProgress", banner.transform);
        banner.Add<ChallengeBanner>("_challengeProgressBackground", progress, "_challengeProgressText", B.Text("ChallengeProgressText", progress.transform),
            "_challengeText", B.Text("ChallengeText", banner.transform), "_challengeNumber", B.Text("ChallengeNumber", banner.transform), "_gameState", state);
        Transform e;
        // The energy panel starts inactive; its transition goes to the energy UI and its transform
        // to the first tutorial as the humdinger UI. The fill lookup pairs are (0, 0), (1, 1).
        var energyPanel = Panel("HumdingerEnergy", h, false, false, out e);
        var energyUI = energyPanel.gameObject.Add<HumdingerEnergyUI>("_gameState", state, "_fillAmountLookup", B.Curve(0f, 0f, 1f, 1f),
            "_fillImage", B.Ui("EnergyFill", e).Add<Image>(), "_humdignerName", B.Text("HumdingerName", e), "_panelTransition", energyPanel);
        // The marker's OffscreenBorderFollow tracks the car through the game camera; the enabler
        // on CarVisibility is the one given this marker.
        var marker = B.Ui("CarMarker", h, false);
        marker.Add<Image>();
        marker.Add<OffscreenBorderFollow>("_targetTransform", car.transform, "_camera", camera);
        carVisibility.Add<OffscreenObjectEnabler>("_targetGameObject", marker);

        // Pause: the stats, resume, restart, and the menu (an interstitial may come first).
        Transform p;
        var pausePanel = Panel("PausePanel", ui, false, false, out p);
        Common.Label("PausedText", p, "[gamepaused]");
        var pauseText = Common.Label("PauseStats", p, "[gamepausestats]");
        var pauseStats = pauseText.gameObject.Add<PauseStats>("_gameState", state, "_text", pauseText);
        B.On<bool>(Common.Button("Resume", p).onClick, setPaused, false);
        Common.Button("Restart", p, container.Reset);
        // The pause menu's button is an AdButton whose own event opens the menu scene; the fuse
        // ads use the game-over zone and get the badge as their ad element.
        var fuseAds = pausePanel.gameObject.Add<FuseGameOverAds>("_adsSessionManager", ads, "_adButtons", new[] { AdButton("PauseMenu", p, Click(container.OpenMenuScene)) },
            "_adElement", B.Ui("PauseAdBadge", p), "_zone", Assets.GameOverZone);
        // On paused: show the panel, refresh the stats, then let the fuse ads hide their button
        // when no ad is available; resumed only hides the panel.
        B.On(paused, (UnityAction)pausePanel.Show, (UnityAction)pauseStats.UpdateStats, (UnityAction)fuseAds.HideButtonWhenNotAvailable);
        B.On(resumed, (UnityAction)pausePanel.Hide);

        // Game over: the tally, the best, retry or workshop (after an interstitial every n-th launch), share, double the coins.
        Transform g;
        // Game over is built active but hidden at start, and hud.Hide is its onShow action, so
        // showing the tally hides the HUD.
        var gameOverPanel = Panel("GameOverPanel", ui, true, true, out g, hud.Hide);
        var gameOver = gameOverPanel.gameObject.Add<GameOver>();
        Common.Label("GameOverTitle", g, "[gameovertitle]");
        var best = Common.Label("BestDistance", g, "[gamebestdistance]");
        var statsPanel = g.gameObject.Add<StatsPanel>("_gameState", state, "_maxCrashedCaravansText", Common.Label("BestCaravans", g, "[gamebestcaravans]"), "_maxDistanceText", best);
        // Both are Button click events; retry calls gameOver.Closed with true and toWorkshop with
        // false, and they are handed to the ad buttons below as their own events.
        UnityEvent retry = Click(), toWorkshop = Click();
        B.On<bool>(retry, gameOver.Closed, true);
        B.On<bool>(toWorkshop, gameOver.Closed, false);
        // On the canvas, so that it starts (collecting the graphics to hide) before the panels hide.
        var sharer = canvas.Add<ScreenshotSharer>("_gameState", state, "_uiObjectsToHide", new[] { canvas });
        Common.Button("Share", g, sharer.ShareScreenshot);
        // The doubler panel holds the rewarded video button; GameOver gets it as its coin doubler
        // panel, and its WatchVideo event calls DoubleCoins.
        var doubler = B.Ui("CoinDoubler", g);
        Common.Label("CoinDoublerText", doubler.transform, "[gamedoublecoins]");
        // Retry and Workshop go through GameOverAds in the game-over zone; the doubling video uses
        // the rewarded zone.
        gameOverPanel.gameObject.Add<GameOverAds>("_adsSessionManager", ads, "_adButtons", new[] { AdButton("Retry", g, retry), AdButton("Workshop", g, toWorkshop) }, "_zone", Assets.GameOverZone);
        gameOverPanel.gameObject.Add<FuseRewardedAd>("_adButtons", new[] { AdButton("WatchVideo", doubler.transform, Click(gameOver.DoubleCoins)) }, "_zone", Assets.RewardedZone);

        // The store alert (when the last hope can't be paid), with its rewarded video.
        var alert = B.Ui("StoreAlert", ui);
        var storeAlert = alert.Add<StoreAlertPanel>();
        Transform a, unused;
        // The blocker's content is not used; the panel is only passed to the store alert as its
        // blocker transition.
        var blocker = Panel("StoreAlertBlocker", alert.transform, false, false, out unused);
        var alertPanel = Panel("StoreAlertPanel", alert.transform, false, false, out a);
        Common.Label("StoreAlertText", a, "[gamestorealert]");
        Common.Button("StoreAlertStore", a, container.OpenStoreScene);
        Common.Button("StoreAlertClose", a, storeAlert.Hide);
        var video = B.Ui("StoreAlertVideoPanel", a);
        Common.Label("StoreAlertVideoText", video.transform, "[gamestorevideo]");
        // The rewarded video pays into the wallet; its showed-ad event is set further down to the
        // last hope's UpdateState, once the last hope exists.
        var rewarded = alert.Add<RewardedVideoAd>("_adsSessionManager", ads, "_wallet", Assets.Wallet);
        Common.Button("StoreAlertVideo", video.transform, rewarded.ShowVideo);

        // The last hope: a blimp brings a caravan; bought, it drops and relaunches the car. It clears the
        // spawned caravans, but not the stacked trailers (a recycled trailer would keep its caravans).
        Transform l;
        var lastHopePanel = Panel("LastHopePanel", ui, false, false, out l);
        var lastHope = lastHopePanel.gameObject.Add<LastHopePanel>();
        Common.Label("LastHopeText", l, "[gamelasthope]");
        // The coin and gem panels, texts and icons go to Price, and the same icons and texts fill
        // the store alert's arrays, so both work on one set.
        GameObject coinPanel = B.Ui("LastHopeCoinPanel", l), gemPanel = B.Ui("LastHopeGemPanel", l);
        var coinText = Common.Label("LastHopeCoins", coinPanel.transform, "[pricecoins]");
        var gemText = Common.Label("LastHopeGems", gemPanel.transform, "[pricegems]");
        var coinIcon = coinPanel.Add<Image>();
        var gemIcon = gemPanel.Add<Image>();
        var price = l.gameObject.Add<Price>("_coinPanel", coinPanel, "_gemsPanel", gemPanel, "_coinText", coinText, "_gemsText", gemText, "_coinIcon", coinIcon, "_gemsIcon", gemIcon);
        // The blimp spawns with an offset of (20, 12, 0), a gem costs 1, and the spawners to clear
        // are those whose name, caravan name plus "Spawner", does not start with "Stacked".
        Host.Set(lastHope, "_gameState", state, "_gameOver", gameOver, "_carController", controller, "_cameraController", cameraController, "_panelTransition", lastHopePanel,
            "_buyLastHopeButton", Common.Button("BuyLastHope", l, lastHope.BuyLastHopeOffer), "_storeAlertPanel", storeAlert, "_caravanBlimpPrefab", Prefabs.Blimp,
            "_blimpSpawnOffset", new Vector3(20f, 12f, 0f), "_spawnersToClear", Array.FindAll(spawners, x => !x.name.StartsWith("Stacked")), "_price", price, "_gemCost", 1, "_caravanPrefab", Prefabs.FallingCaravan);
        Common.Button("SkipLastHope", l, lastHope.Skip);
        // Set here because the rewarded video was built before the last hope.
        Host.Set(rewarded, "_onShowedAd", Common.Event(lastHope.UpdateState));
        // The store alert gets its content, blocker, video panel, the default and insufficient
        // colour sets, and the last hope's price icons and texts.
        Host.Set(storeAlert, "_panelTransition", alertPanel, "_blockerPanelTransition", blocker, "_rewardedVideoAd", rewarded, "_videoAdPanel", video,
            "_alertPanelTransform", a, "_defaulPriceColorSet", Assets.PriceColors, "_insufficientPriceColorSet", Assets.PriceColorsShort,
            "_coinImages", new[] { coinIcon }, "_coinTexts", new[] { coinText }, "_gemsImages", new[] { gemIcon }, "_gemsTexts", new[] { gemText });

        // The completed challenge, then the next one.
        Transform c;
        // The challenge panel starts inactive; each of its two panes is built active but hidden at
        // start.
        var challengePanel = Panel("ChallengePanel", ui, false, false, out c);
        var challenge = challengePanel.gameObject.Add<ChallengePanel>();
        Common.Button("ChallengeContinue", c, challenge.Close);
        // Closing the challenge panel calls gameOver.ChallengePanelClosed.
        Host.Set(challenge, "_gameState", state, "_previousPane", Pane("PreviousChallenge", challengePanel.transform, "[gamechallengedone]"),
            "_currentPane", Pane("CurrentChallenge", challengePanel.transform, "[gamechallengenext]"), "_onClose", Common.Event(gameOver.ChallengePanelClosed));

        // GameOver ties the end of a run together: the challenge and last hope panels, four
        // animated tallies, the doubler panel, retry and workshop events, and a tallied event that
        // updates the stats and moves the distance sign.
        Host.Set(gameOver, "_gameState", state, "_challengePanel", challenge, "_lastHopePanel", lastHope,
            "_caravanText", Common.Label<AnimatedNumberTextLocalizer>("GameOverCaravans", g, "[gameovercaravans]"),
            "_distanceText", Common.Label<AnimatedNumberTextLocalizer>("GameOverDistance", g, "[gameoverdistance]"),
            "_totalRewardText", Common.Label<AnimatedNumberTextLocalizer>("GameOverCoins", g, "[gameovercoins]"),
            "_totalGemsRewardText", Common.Label<AnimatedNumberTextLocalizer>("GameOverGems", g, "[gameovergems]"), "_coinDoublerRewardedVideoPanel", doubler,
            "_onRetry", Common.Event(container.Reset), "_onWorkshop", Common.Event(container.OpenLastWorkshopScene), "_onTallied", Common.Event(statsPanel.UpdateStats, signPositioner.PositionDistanceSign));
        // GameCenter gets the game over, the marker prefab and the friends canvas.
        B.Go("GameCenter").Add<GameCenter>("_gameOver", gameOver, "_friendScoreMarkerPrefab", Prefabs.FriendMarker, "_friendScoreCanvas", friends);

        // The in-game tutorials: the first run's, then the special caravans' and the humdingers'.
        var tutorials = B.Ui("Tutorials", ui);
        tutorials.Add<CanvasGroup>();
        var first = B.Ui("InitialPhase", tutorials.transform);
        var initial = B.Ui("InitialTutorial", first.transform);
        var t = initial.transform;
        // The first phase has one sequence with six tips; a Tip's text key is its name lower-cased
        // in brackets, e.g. TutLaunch gives [tutlaunch].
        first.Add<TutorialPhase>("_sequences", new[] { initial.Add<InitialTutorialSequence>("_gameState", state, "_carTransform", car.transform, "_carPhysics", physics,
            "_humdingerUI", energyPanel.transform, "_launchPanel", Tip("TutLaunch", t), "_humdingerActivatePanel", Tip("TutHumdinger", t),
            "_humdingerActivatedPanel", Tip("TutHumdingerActive", t), "_caravanCrushPanel", Tip("TutCaravan", t), "_crashedPanel", Tip("TutCrashed", t), "_landedPanel", Tip("TutLanded", t)) });
        var later = B.Ui("LaterPhase", tutorials.transform);
        var sequences = new List<TutorialSequence>();
        // One caravan tutorial per statistic: for GoldCaravansHit the object is
        // GoldCaravansHitTutorial and the tip TutGoldCaravansHit, with key [tutgoldcaravanshit].
        foreach (var stat in new[] { Statistic.GoldCaravansHit, Statistic.TNTCaravansHit })
        {
            var go = B.Ui(stat + "Tutorial", later.transform);
            sequences.Add(go.Add<CaravanTutorialSequence>("_gameState", state, "_carTransform", car.transform, "_caravanStatistic", stat, "_caravanCrushPanel", Tip("Tut" + stat, go.transform)));
        }
        // Name-value pairs shared by all three humdinger tutorials and passed to Add<T> in
        // HumdingerTutorial.
        var rig = new object[] { "_gameState", state, "_humdingerController", humdingers, "_carTransform", car.transform, "_carPhysics", physics, "_carController", controller };
        // Each field name loses its "_panel" prefix in the tip's name: _panelAirBounce becomes
        // TutBounceAirBounce, with key [tutbounceairbounce].
        sequences.Add(HumdingerTutorial<BounceTutorialSequence>("Bounce", later.transform, rig, "_panelIntro", "_panelAirBounce", "_panelPerfectBounce", "_panelSuccess"));
        sequences.Add(HumdingerTutorial<GlidingTutorialSequence>("Gliding", later.transform, rig, "_panelIntro", "_panelActivate", "_panelSuccess"));
        sequences.Add(HumdingerTutorial<ThrustTutorialSequence>("Thrust", later.transform, rig, "_panelIntro", "_panelActivate", "_panelSuccess"));
        later.Add<TutorialPhase>("_sequences", sequences.ToArray());
        // The phases are listed first, then later.
        tutorials.Add<InGameTutorialManager>("_tutorialPhases", new[] { first, later }, "_leadingPanelTransition", hud);
        B.Go("EditorGuides").Add<RemoveRuntime>();

        // The car rig's wiring.
        B.On(launchEvent, (UnityAction<float, float, bool>)controller.Launch);
        // Set now because the car did not exist when the drag launcher was built; its launching
        // event calls controller.Launching.
        Host.Set(dragLauncher, "_carTransform", car.transform, "_onLaunching", Common.Event(controller.Launching));
        var landing = new LandedEvent();
        B.On(landing, (UnityAction)car.GetComponent<CarSpin>().TransitionToLandingSpinMode);
        // Gravity -40 on y, max velocity 100, bounce threshold 5, crash threshold 30, tires (0, 1)
        // to (10, 1.25), suspension (0, 1) to (10, 1.5); the landing event, which turns the spin
        // to landing mode, goes in with a delay of 0.5.
        Host.Set(physics, "_gameState", state, "_landedAction", Prefabs.Landed, "_floorAction", Prefabs.Floor, "_crashAction", Prefabs.FloorCrash,
            "_crashedAction", Prefabs.CrashedOnFloor, "_statsAction", Prefabs.AirTime, "_gravity", new Vector3(0f, -40f, 0f), "_maxVelocity", 100f, "_bounceThreshold", 5f,
            "_crashThreshold", 30f, "_carHealth", health, "_tiresPerformance", B.Curve(0f, 1f, 10f, 1.25f), "_suspensionPerformance", B.Curve(0f, 1f, 10f, 1.5f),
            "_carCollider", collider, "_onLanding", landing, "_landedEventDelay", 0.5f);
        // Each landing the physics reports both starts the game over and counts a landing for the
        // ads.
        B.On(physics.OnLanded, (UnityAction)gameOver.HandleGameOver, (UnityAction)ads.RegisterCarLanding);
        // The health's crashed event calls TriggerCrashed on the animator.
        Host.Set(health, "_gameState", state, "_crashedAction", Prefabs.Crashed, "_healthWarningAction", Prefabs.HealthWarning, "_onCrashed", Common.Event(carAnimator.TriggerCrashed));
        var spin = car.Add<CarSpin>("_spinTransform", fixture.transform);
        // The spin pad gets At(StartX, 0) like the launch pad and drives the spin of the fixture
        // transform.
        B.Ui("SpinPad", null).At(StartX, 0f).Add<CarSpinControl>("_carSpin", spin);
        // TripMeter writes into the HUD's Distance label.
        car.Add<TripMeter>("_gameStats", Assets.GameStats, "_text", distance);
        // The humdinger controller shares the launch pad's input handler and gets the energy UI,
        // the fixture's crash detection and the car physics.
        Host.Set(humdingers, "_fullscreenInputHandler", input, "_gameState", state, "_actionContext", context, "_humdingerEnergyUI", energyUI,
            "_caravanCrashDetection", crashDetection, "_carPhysics", physics);
        // The launcher lets go of the car once it flies, and takes it back to the start on a reset.
        UnityEvent reset = Common.Event(spawnManager.OnReset, relay.OnReset, carAnimator.TriggerReset), launched = Common.Event(state.Launched, relay.StartChunkSpawning, ads.RegisterCarLaunch);
        // Reset enables the drag launcher and launched disables it, which is why it is built
        // disabled.
        B.On<bool>(reset, B.Setter(dragLauncher, "enabled"), true);
        B.On<bool>(launched, B.Setter(dragLauncher, "enabled"), false);
        // The controller owns both events: reset also resets the spawn manager, the chunk relay
        // and the animator; launched tells the game state, starts chunk spawning and counts a
        // launch for the ads.
        Host.Set(controller, "_dragLauncher", dragLauncher, "_lastHopeAction", Prefabs.LastHope, "_perfectLaunchAction", Prefabs.PerfectLaunch, "_carModelFixture", fixture,
            "_onReset", reset, "_onLaunched", launched);
        // The camera follows the spawn manager horizontally and the car as its target; the
        // distance pairs are (0, 20), (100, 150), and its left limit gets At(StartX, 0), the car's
        // start x.
        Host.Set(cameraController, "_horizontalFollowTransform", manager.transform, "_cameraDistanceCurve", B.Curve(0f, 20f, 100f, 150f), "_targetTransform", car.transform,
            "_floorTransform", floor.transform, "_leftLimitTransform", B.Go("CameraLeftLimit").At(StartX, 0f).transform, "_targetViewportPosY", 0.2f, "_smoothFollowYPosTime", 0.05f);
    }

    /// <summary>A panel whose PanelTransition shows and hides its content (built active or not; hideAtStart: hidden by its start trigger, after its texts woke).</summary>
    private static PanelTransition Panel(string name, Transform parent, bool active, bool hideAtStart, out Transform content, params UnityAction[] onShow)
    {
        // The root carries the Animator and the PanelTransition; only the content box under it is
        // activated or deactivated.
        var go = B.Ui(name, parent);
        go.Add<Animator>();
        var box = B.Ui(name + "Content", go.transform, active);
        content = box.transform;
        // The show event holds the caller's actions, e.g. hud.Hide for game over, plus activating
        // the box; hide only deactivates it.
        var show = Common.Event(onShow);
        B.On<bool>(show, box.SetActive, true);
        var hide = new UnityEvent();
        B.On<bool>(hide, box.SetActive, false);
        // hideAtStart picks the Hide start trigger, otherwise None.
        return go.Add<PanelTransition>("_startTrigger", hideAtStart ? PanelTransition.PanelTransitionTrigger.Hide : PanelTransition.PanelTransitionTrigger.None, "_onShow", show, "_onHide", hide);
    }

    /// <summary>A tutorial panel with its text, tagged by its name.</summary>
    private static PanelTransition Tip(string name, Transform parent)
    {
        Transform content;
        var panel = Panel(name, parent, false, false, out content);
        Common.Label(name + "Text", content, "[" + name.ToLower() + "]");
        return panel;
    }

    /// <summary>
    /// Adds T with the shared rig pairs, then for each panel field sets a Tip named Tut + name +
    /// the field name after its first six characters; a field name shorter than six characters
    /// makes Substring throw.
    /// </summary>
    private static TutorialSequence HumdingerTutorial<T>(string name, Transform parent, object[] rig, params string[] panels) where T : HumdingerTutorialSequence
    {
        var go = B.Ui(name + "Tutorial", parent);
        var sequence = go.Add<T>(rig);
        foreach (var panel in panels) Host.Set(sequence, panel, Tip("Tut" + name + panel.Substring(6), go.transform));
        return sequence;
    }

    private static ChallengePane Pane(string name, Transform parent, string title)
    {
        Transform content, stamp;
        // Each pane is active but hidden at start, with a title, a stamp subpanel inside its
        // content, and description, number and animated reward texts.
        var panel = Panel(name + "Pane", parent, true, true, out content);
        Common.Label(name + "Title", content, title);
        var sub = Panel(name + "Stamp", content, false, false, out stamp);
        Common.Label(name + "StampText", stamp, "[gamechallengestamp]");
        return panel.gameObject.Add<ChallengePane>("_challengeDescription", B.Text(name + "Description", content), "_challengeNumber", B.Text(name + "Number", content),
            "_challengeReward", Common.Label<AnimatedNumberTextLocalizer>(name + "Reward", content, "[gamechallengereward]"), "_subpanelTransitions", new[] { sub });
    }

    /// <summary>A button whose click goes through an ad controller (AdButton) before calling its own event.</summary>
    private static AdButton AdButton(string name, Transform parent, UnityEvent onClick)
    {
        return Common.Button(name, parent).gameObject.Add<AdButton>("_onClick", onClick);
    }

    /// <summary>
    /// Builds a Button click event with the given calls attached; with none it is an empty event
    /// that is filled later, as retry and toWorkshop are.
    /// </summary>
    private static UnityEvent Click(params UnityAction[] calls)
    {
        var click = new Button.ButtonClickedEvent();
        B.On(click, calls);
        return click;
    }
}
