// The game's assets (what the editor keeps in the project), made once at start: the game state
// with its wallet, statistics, challenges, cars and humdingers, and the shared prefabs.
// Resource paths: each car's PrefabName is "Cars/<Key>" (Hybrid, ThreeWheels, Pickup, WhiteVan, Tank,
// SportsTruck), each humdinger's "Humdingers/<Kind>" (Thrust, Glide, Dive, FirstLaunch, Bounce,
// JetEngine, ChineseRocket, SpaceStationThruster): Prefabs and HumdingerPrefabs register them.
using UnityEngine;
using UnityEngine.Events;

public static class Assets
{
    public static GameState GameState;
    public static Wallet Wallet;
    public static GameStats GameStats;
    public static Challenges Challenges;
    /// <summary>
    /// Other code picks cars by index: Cars[1], ThreeWheels, for the buy-car challenge and
    /// tutorial, and Cars[4], Tank, for the debug panel.
    /// </summary>
    public static CarProperties[] Cars;
    public static HumdingerProperties[] Humdingers;
    public static Localizer Localizer;
    public static PerformancePointCosts PointCosts;
    public static PriceColorSet PriceColors;
    /// <summary>The price colours when the wallet is short (StoreAlertPanel's insufficient set).</summary>
    public static PriceColorSet PriceColorsShort;
    public static DebugConsole DebugConsole;
    /// <summary>One skin per billing item, in BillingInventory order (ItemShop pairs them by index).</summary>
    public static ShopItemSkin[] ShopItemSkins;
    /// <summary>Ad zones: the game-over interstitial and the rewarded video.</summary>
    public static ZoneId GameOverZone, RewardedZone;
    /// <summary>The challenges in order; the last (a RandomChallenge) is the loop.</summary>
    public static BaseChallenge[] ChallengeList;
    /// <summary>The buttons' click sound (ButtonSfx).</summary>
    public static AudioClip ClickSfx;
    /// <summary>The GameController prefab (with its MusicPlayer, GameStateArchiver and fade prefab).</summary>
    public static GameController GameControllerPrefab;

    /// <summary>
    /// CarKeys and CarNames run in parallel: entry i gives car i its asset name, its prefab path
    /// and its bracketed language tag, as "[hybridname]".
    /// </summary>
    private static readonly string[] CarKeys = { "Hybrid", "ThreeWheels", "Pickup", "WhiteVan", "Tank", "SportsTruck" };
    private static readonly string[] CarNames = { "hybridname", "threewheelsname", "pickupname", "whitevanname", "tankname", "sportstruckname" };
    /// <summary>
    /// Kinds and Categories are parallel and must keep the same length and order; indices 0, 5, 6
    /// and 7 are Thrusting, and FirstLaunch is Special.
    /// </summary>
    private static readonly string[] Kinds = { "Thrust", "Glide", "Dive", "FirstLaunch", "Bounce", "JetEngine", "ChineseRocket", "SpaceStationThruster" };
    private static readonly Category[] Categories = { Category.Thrusting, Category.Gliding, Category.Diving, Category.Special, Category.Bouncing, Category.Thrusting, Category.Thrusting, Category.Thrusting };

    /// <summary>
    /// Steps run in dependency order: statistics before the wallet, cars and humdingers before the
    /// GameState, the GameState before the challenges that take it, and all of these before the
    /// GameController prefab. Moving a step ahead of what it reads would pass a null to a later
    /// asset.
    /// </summary>
    public static void Create()
    {
        Localizer = B.Asset<Localizer>("Localizer");
        ClickSfx = B.Clip("Click");
        GameStats = B.Asset<GameStats>("GameStats");
        // GameState receives this same GameStats below, so the wallet and the game share one set
        // of statistics.
        Wallet = B.Asset<Wallet>("Wallet", "_gameStats", GameStats);
        Cars = new CarProperties[6];
        // Traced for i from 0 to 5: coins are 0, 1000, 2000, 3000, 4000, 5000; gems are 0, 0, 0,
        // 15, 20, 25; cool factor i*4/6 in integer division gives 0, 0, 1, 2, 2, 3; weight i%3
        // gives 0, 1, 2, 0, 1, 2.
        for (int i = 0; i < Cars.Length; i++)
        {
            // Hybrid free and bought; the rest dearer, then heavier, down the list.
            Cars[i] = B.Asset<CarProperties>(CarKeys[i], "PrefabName", "Cars/" + CarKeys[i], "Name", "[" + CarNames[i] + "]",
                "CoinCost", i == 0 ? 0 : 1000 * i, "GemCost", i < 3 ? 0 : 5 * i, "IsPurchased", i == 0,
                "GravityFactor", 1f, "CoolFactor", (CarCoolFactor)(i * 4 / 6), "Weight", (CarWeight)(i % 3));
            // All four stats of a car share one level and cap: Current i/2 gives 0, 0, 1, 1, 2, 2
            // and Maximum 4+i gives 4 to 9, so the Tank starts at 2 of 8.
            foreach (var p in new[] { Cars[i].Suspension, Cars[i].Tires, Cars[i].Acceleration, Cars[i].Chassis })
            {
                p.Current = i / 2;
                p.Maximum = 4 + i;
            }
        }
        // GameState.CurrentHumdingerIndex starts at 3: the FirstLaunch humdinger, bought at start.
        Humdingers = new HumdingerProperties[Kinds.Length];
        // For humdinger i: coins are 500*i, gems are 10 only for indices 5 to 7, and level 1+i%3
        // cycles 1, 2, 3. The fixture is the anchor for Dive, the roof for Glide and the tail
        // otherwise. Names are lower-cased, so FirstLaunch gets "[humfirstlaunch]".
        for (int i = 0; i < Kinds.Length; i++)
            Humdingers[i] = B.Asset<HumdingerProperties>(Kinds[i], "PrefabName", "Humdingers/" + Kinds[i], "Name", "[hum" + Kinds[i].ToLower() + "]",
                "Description", "[hum" + Kinds[i].ToLower() + "desc]", "Category", Categories[i], "CoinCost", 500 * i, "GemCost", i > 4 ? 10 : 0, "IsPurchased", i == 3, "Level", 1 + i % 3,
                "FixturePoint", i == 2 ? CarFixturePoint.FixtureAnchor : i == 1 ? CarFixturePoint.FixtureRoof : CarFixturePoint.FixtureTail);
        // Made only now because it needs the wallet, statistics and both property arrays.
        GameState = B.Asset<GameState>("GameState", "_wallet", Wallet, "_gameStats", GameStats, "_carProperties", Cars, "_humdingerProperties", Humdingers);
        // CreateChallenges gives GameState to every Challenge and reads Cars and Humdingers by
        // index, so it must follow the lines above.
        ChallengeList = CreateChallenges();
        // The loop index is the last entry: ten entries give 9, the RandomChallenge.
        Challenges = B.Asset<Challenges>("Challenges", "_challengeList", ChallengeList, "_loopIndex", ChallengeList.Length - 1);
        // GameState and Challenges refer to each other, so one side can only be set once both
        // exist.
        Host.Set(GameState, "_challenges", Challenges);

        PointCosts = B.Asset<PerformancePointCosts>("PointCosts", "PointCosts", new[] { 100, 200, 400, 700, 1000, 1500, 2000 });
        PriceColors = B.Asset<PriceColorSet>("PriceColors", "CoinColor", new Color(1f, 0.71f, 0.07f, 1f), "GemColor", new Color(0f, 0.63f, 0.87f, 1f), "BackgroundColor", Color.white);
        PriceColorsShort = B.Asset<PriceColorSet>("PriceColorsShort", "CoinColor", Color.red, "GemColor", Color.red, "BackgroundColor", Color.black);
        DebugConsole = B.Asset<DebugConsole>("DebugConsole");
        GameOverZone = B.Asset<ZoneId>("GameOverZone", "_plainId", "GameOver", "_fuseIosId", "GameOver", "_fuseAndroidId", "GameOver");
        RewardedZone = B.Asset<ZoneId>("RewardedZone", "_plainId", "Workshop", "_fuseIosId", "RewardedVideo", "_fuseAndroidId", "RewardedVideo");
        var currencies = new[] { ShopItemSkin.CurrencyDisplay.Coins, ShopItemSkin.CurrencyDisplay.Coins, ShopItemSkin.CurrencyDisplay.Coins,
            ShopItemSkin.CurrencyDisplay.Gems, ShopItemSkin.CurrencyDisplay.Gems, ShopItemSkin.CurrencyDisplay.Both, ShopItemSkin.CurrencyDisplay.None };
        ShopItemSkins = new ShopItemSkin[currencies.Length];
        // SortOrder is i+1 except 0 for index 5, the Both skin, giving 1, 2, 3, 4, 5, 0, 7; only
        // index 6, which shows no currency, gets yellow.
        for (int i = 0; i < currencies.Length; i++)
            ShopItemSkins[i] = B.Asset<ShopItemSkin>("Skin" + i, "Currency", currencies[i], "Icon", Sprite.Create(null, new Rect(0f, 0f, 128f, 128f), new Vector2(0.5f, 0.5f)),
                "BackgroundColor", i == 6 ? Color.yellow : Color.white, "SortOrder", i == 5 ? 0 : i + 1);

        GameControllerPrefab = CreateGameController();
    }

    /// <summary>
    /// Builds the GameController object with its fade prefab, music player and archiver. It wires
    /// music and saving to the controller's events, then registers the object as the prefab each
    /// scene's container uses.
    /// </summary>
    private static GameController CreateGameController()
    {
        var go = B.Go("GameController");
        var fade = B.Go("Fade");
        var animator = fade.Add<Animator>();
        animator.AddClipEvent("FadeOut", 1f, 0.3f, "HandleFadedOut");
        animator.AddClipEvent("FadeOut", 0f, 0.3f, "HandleFadedIn");
        fade.Add<FadeController>();
        // GameController first: its Awake loads the language the archiver's load needs.
        var controller = go.Add<GameController>("_localizer", Localizer, "_gameScene", Startup.Game, "_menuScene", Startup.Menu, "_storeScene", Startup.Store,
            "_workshopCarScene", Startup.CarWorkshop, "_workshopHumdingerScene", Startup.HumdingerWorkshop, "_fadePrefab", Host.Prefab(fade));
        var music = go.Add<MusicPlayer>("_menuTrack", Track("Menu"), "_workshopTrack", Track("Workshop"), "_gameTrack", Track("Game"));
        var archiver = go.Add<GameStateArchiver>("_gameState", GameState);
        // Passed as _onBeforeOpeningScene, so the archiver's Save is the call that event makes.
        var before = new SceneTransitionEvent();
        B.On(before, (UnityAction)archiver.Save);
        // The menu and the store share the menu track; the game and the workshops each get their
        // own.
        Host.Set(controller, "_onGameStarted", Common.Event(music.PlayGameTrack), "_onMenuOpened", Common.Event(music.PlayMenuTrack),
            "_onStoreOpened", Common.Event(music.PlayMenuTrack), "_onWorkshopOpened", Common.Event(music.PlayWorkshopTrack), "_onBeforeOpeningScene", before);
        Host.Prefab(go);
        return controller;
    }

    /// <summary>
    /// One blank clip grouped under name: "Menu" gives the clip "MenuMusic" in group "Menu".
    /// </summary>
    private static MusicTrack Track(string name)
    {
        return Host.Set(new MusicTrack(), "_audioClips", new[] { B.Clip(name + "Music") }, "_groupID", name);
    }

    /// <summary>
    /// A positive scale selects linear scaling, and zero or less selects none: Value(100, 10f)
    /// scales by 10, while Value(50) stays 50.
    /// </summary>
    private static DynamicChallengeValue Value(int baseValue, float scale = 0f)
    {
        return Host.Set(new DynamicChallengeValue(), "_baseValue", baseValue, "_scaleMode", scale > 0f ? DynamicChallengeValue.ScaleMode.Linear : DynamicChallengeValue.ScaleMode.None, "_scale", scale);
    }

    /// <summary>
    /// The tag is both the asset name and the bracketed description, and the last condition reports
    /// progress: in challengelight that is the CaravanBlown stat, not the weight check.
    /// </summary>
    private static Challenge Challenge(string tag, DynamicChallengeValue reward, params Condition[] conditions)
    {
        return B.Asset<Challenge>(tag, "_gameState", GameState, "_description", "[" + tag + "]", "_reward", reward, "_conditions", conditions, "_progressConditionIndex", conditions.Length - 1);
    }

    /// <summary>
    /// The timeframe defaults to one launch; one statistic used twice, as CarsLaunched is, gives
    /// two assets with the same name.
    /// </summary>
    private static StatCondition Stat(Statistic statistic, int value, Timeframe timeframe = Timeframe.InLaunch)
    {
        return B.Asset<StatCondition>("Stat" + statistic, "_statistic", statistic, "_value", value, "_timeframe", timeframe);
    }

    /// <summary>
    /// Reads Humdingers by index, so it only works once Create has filled that array.
    /// </summary>
    private static T Humdinger<T>(int index) where T : Condition
    {
        return B.Asset<T>(typeof(T).Name, "_humdinger", Humdingers[index]);
    }

    private static BaseChallenge[] CreateChallenges()
    {
        // Thrust, JetEngine, ChineseRocket and SpaceStationThruster, matched one to one with the
        // four ThrustTime entries below.
        var thrusters = new[] { Humdingers[0], Humdingers[5], Humdingers[6], Humdingers[7] };
        return new BaseChallenge[]
        {
            // The first is met by any launch, so the menu's workshop button shows after the first run.
            Challenge("challengelaunch", Value(50), Stat(Statistic.CarsLaunched, 1, Timeframe.InChallenge)),
            Challenge("challengedistance", Value(100, 10f), B.Asset<DynamicStatCondition>("Distance", "_statistic", Statistic.DistanceTravelled, "_timeframe", Timeframe.InLaunch, "_value", 100, "_statValue", Value(100, 20f))),
            Challenge("challengebuycar", Value(150), B.Asset<CarCondition>("CarCondition", "_car", Cars[1])),
            Challenge("challengeupgrade", Value(150), B.Asset<PerformanceCondition>("PerformanceCondition", "_performance", Performance.Acceleration, "_value", 2)),
            Challenge("challengelight", Value(200), B.Asset<CarWeightCondition>("CarWeightCondition", "_weight", CarWeight.Light), Stat(Statistic.CaravanBlown, 5)),
            Challenge("challengecool", Value(200), B.Asset<CarCoolFactorCondition>("CarCoolFactorCondition", "_coolFactor", CarCoolFactor.Medium), Stat(Statistic.CarsLaunched, 3, Timeframe.InChallenge)),
            Challenge("challengeown", Value(250), Humdinger<HumdingerCondition>(1), Humdinger<HumdingerPurchasedCondition>(1)),
            Challenge("challengeequip", Value(250), Humdinger<HumdingerEquippedCondition>(0), Stat(Statistic.HumdingerActivations, 3)),
            Challenge("challengethrust", Value(300, 25f), B.Asset<HumdingerTypeCondition>("HumdingerTypeCondition", "_category", Category.Thrusting),
                B.Asset<HumdingerBasedStatCondition>("ThrustStat", "_humdingers", thrusters, "_statistics", new[] { Statistic.ThrustTime, Statistic.ThrustTime, Statistic.ThrustTime, Statistic.ThrustTime },
                    "_statMeasuringUnits", StatMeasuringUnits.Milliseconds, "_timeframe", Timeframe.InLaunch, "_value", 3000, "_statValue", Value(3000, 500f))),
            B.Asset<RandomChallenge>("RandomChallenge", "_challenges", new[]
            {
                Challenge("challengerandomstat", Value(300, 25f), B.Asset<RandomStatCondition>("RandomStat", "_potentialStatistics", new[] { Statistic.IronCaravansHit, Statistic.GoldCaravansHit, Statistic.GemCaravansHit },
                    "_timeframe", Timeframe.InLaunch, "_value", 3, "_statValue", Value(3, 0.2f))),
                Challenge("challengerandomown", Value(400), B.Asset<RandomHumdingerCondition>("RandomHumdinger", "_humdingers", Humdingers)),
                Challenge("challengerandomequip", Value(300, 25f), B.Asset<RandomHumdingerEquippedCondition>("RandomHumdingerEquipped", "_humdingers", Humdingers), Stat(Statistic.CarsLaunched, 1, Timeframe.InChallenge)),
            }),
        };
    }
}
