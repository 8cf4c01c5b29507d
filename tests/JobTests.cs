/*
 * Plays the game end to end through the Host harness, one Fact per job, each starting from the
 * menu as a player would. Small readers look at the live scene: Has and Exists find buttons and
 * transforms by name, Text and Number read a label, and InLaunch reads a statistic for the current
 * launch. Until steps frames until a condition holds, and the flow helpers Launch, Landed, Run and
 * Retry are built on it, so they chain into longer runs: Run starts from the menu and leaves the
 * game at its game over, which is the screen Retry expects. Every test ends by asserting that no
 * exceptions were logged.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of shared/JOBS.md, from the start as the player goes.</summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Looks the statistics up through Assets on each access instead of keeping one reference, so
    /// it reads whatever object Assets holds at that moment, including after a Restart.
    /// </summary>
    private static GameStats Stats { get { return Assets.GameStats; } }

    /// <summary>
    /// True when any Button in the scene has exactly this name; the tests use it to tell which
    /// screen or panel is up.
    /// </summary>
    private static bool Has(string button) { return Host.Find<Button>().Any(b => b.name == button); }

    /// <summary>
    /// Matches any Transform, so it also finds objects that carry no Button, such as the music
    /// objects named like "Track Menu&lt;Playing&gt;".
    /// </summary>
    private static bool Exists(string name) { return Host.Find<Transform>().Any(t => t.name == name); }

    /// <summary>
    /// Takes the first Text with this name; First throws when there is none, so callers read only
    /// labels they know are on screen.
    /// </summary>
    private static string Text(string name) { return Host.Find<Text>().First(t => t.name == name).text; }

    /// <summary>
    /// Takes the first signed integer in the label, so a label reading "-12 m" gives -12; a label
    /// with no digits matches an empty value, which int.Parse rejects with an exception.
    /// </summary>
    private static int Number(string name) { return int.Parse(Regex.Match(Text(name), @"-?\d+").Value); }

    /// <summary>
    /// The value counted in the current launch only, as opposed to Timeframe.InTotal, which the
    /// tests use for lifetime counts.
    /// </summary>
    private static int InLaunch(Statistic s) { return Stats.GetStatistic(s, Timeframe.InLaunch); }

    /// <summary>Runs frames until done holds (at most the given seconds) and says whether it does.</summary>
    private static bool Until(Func<bool> done, float seconds = 30f)
    {
        // Counts 60 frames per second of waiting, so the default 30 s allows up to 1800 frames;
        // done is checked before each frame, so a condition that already holds costs no frame at
        // all.
        for (int i = 0; i < seconds * 60f && !done(); i++) Host.Frame();
        // Checks once more after the loop, so the answer reflects the last frame run even when the
        // frame budget ran out.
        return done();
    }

    /// <summary>The in-game tutorials marked done, as after the first runs.</summary>
    private static void SkipTutorials() { PlayerPrefs.SetInt("TUTORIAL_PHASE", 2); }

    /// <summary>From the menu: play, drag the car back and let go.</summary>
    private static void Launch()
    {
        Do("click PlayButton");
        // Gives the game scene a second to load before the drag.
        Do("wait 1");
        // A pull of -300 is a strong launch; Job06 shows that a shorter pull logs a smaller launch
        // force.
        Do("drag LaunchPad -300");
    }

    /// <summary>
    /// Either button means the game over has begun: ChallengeContinue when the challenge panel
    /// comes first, Retry when it does not; waits up to the 30 s default.
    /// </summary>
    private static bool Landed() { return Until(() => Has("ChallengeContinue") || Has("Retry")); }

    /// <summary>A launch (tutorials skipped) until the car has landed and the game over begins.</summary>
    private static void Run()
    {
        // Without this the first-run tutorials run, slowing time and waiting for the player, as
        // Job16_Tutorials shows.
        SkipTutorials();
        Launch();
        Assert.True(Landed());
    }

    /// <summary>From the game over: past the challenge panel and the tally, retry.</summary>
    private static void Retry()
    {
        // The challenge panel does not always appear, so it is passed only when its button is
        // there.
        if (Has("ChallengeContinue")) Do("click ChallengeContinue");
        // Waits through the coin tally until the Retry button shows, up to 30 s.
        Until(() => Has("Retry"));
        Do("click Retry");
        Do("wait 1");
    }

    /// <summary>The menu as after the first run: with its workshop buttons.</summary>
    private static void Played()
    {
        // Clearing the first-run flag and reloading the menu brings up the workshop buttons
        // without playing a run; Job01 checks they are absent on a fresh start.
        Host.Set(Assets.GameState, "_isFirstRun", false);
        Do("load Menu");
    }

    [Fact]
    public void Job01_StartAndNavigation()
    {
        // A fresh start counts as the first run, so the workshop button is hidden.
        Assert.False(Has("WorkshopButton"));
        Assert.DoesNotContain("LoadingText", Screen());
        Assert.True(Exists("Track Menu<Playing>"));
        Do("click StoreButton");
        Do("wait 0.1");
        // Just after the click exactly one fade overlay exists, and a second later it is gone, so
        // a scene change fades out and back in.
        Assert.Single(Host.Find<FadeController>());
        Do("wait 1");
        Assert.StartsWith("[Store]", Screen());
        Assert.Empty(Host.Find<FadeController>());
        Do("click BackButton");
        Do("wait 1");
        Assert.StartsWith("[Menu]", Screen());
        Do("click PlayButton");
        Do("wait 1");
        Assert.StartsWith("[Game]", Screen());
        // Entering the game starts the game's music track and stops the menu's.
        Assert.True(Exists("Track Game<Playing>") && Exists("Track Menu<Stopped>"));
        Played();
        Do("click WorkshopButton");
        Do("wait 1");
        Assert.StartsWith("[CarWorkshop]", Screen());
        Assert.True(Exists("Track Workshop<Playing>"));
        // Passing through the store, the game and the workshop must not have thrown anywhere.
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void Job02_AudioSettings()
    {
        // Only audio sources whose names start with "Player(" count as music here, so one-shot
        // sound effects do not decide whether music is muted.
        Func<bool> muted = () => Host.Find<AudioSource>().Where(s => s.name.StartsWith("Player(")).All(s => s.mute);
        Assert.False(Host.Find<Image>().First(i => i.name == "MusicOff").enabled);
        Do("toggle MusicToggle");
        // Turning music off still plays a one-shot click, since sound effects are on until the
        // next toggle.
        Assert.Contains(Host.Find<AudioSource>(), s => s.name == "One shot audio");
        Do("toggle SfxToggle");
        Assert.True(muted());
        // With both toggles off the listener volume is 0 as well as the music players being muted.
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(Host.Find<Image>().First(i => i.name == "MusicOff").enabled);
        // After a restart both settings come back off and are applied again, not only shown.
        Restart();
        Assert.Contains("<MusicToggle> off", Screen());
        Assert.Contains("<SfxToggle> off", Screen());
        Assert.True(muted());
        Assert.Equal(0f, AudioListener.volume);
        Do("click StoreButton");
        Do("wait 1");
        // Pressing the music button in the store turns music back on, unmuting the players and
        // setting the music flag.
        Do("click MusicButton");
        Assert.False(muted());
        Assert.True(GameController.Instance.IsMusicEnabled);
        // Builds a toggle that starts on and gives it an off graphic, to check that
        // ToggleOffGraphic hides that graphic when it wakes on a toggle that is already on.
        var toggle = B.Toggle("OnToggle", null, true);
        var off = B.Ui("OnToggleOff", toggle.transform).Add<Image>();
        Host.Frame(); // its checkmark enabled before the off graphic's script wakes
        Host.Hold(() => toggle.gameObject.Add<ToggleOffGraphic>("offGraphic", off));
        Assert.False(off.enabled);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void Job03_PauseAndTime()
    {
        SkipTutorials();
        Launch();
        Do("wait 1");
        Do("click Pause");
        // The car's transform is held so its position can be compared across the pause.
        var car = Host.Find<CarController>()[0].transform;
        float x = car.position.x;
        Do("wait 1");
        // Exact equality holds because frames advance with the time scale at 0, so the car does
        // not move at all.
        Assert.Equal(x, car.position.x);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(AudioListener.pause);
        Assert.Contains("PausedText: Paused", Screen());
        Do("click Resume");
        Assert.True(Until(() => Time.timeScale == 1f, 0.5f)); // a caravan hit may freeze a few frames first
        Assert.True(Until(() => car.position.x > x, 0.5f));
        // Left running, the car reaches its crash, which stops time for a few frames without
        // setting IsPaused; time then runs again.
        Assert.True(Until(() => Time.timeScale == 0f, 15f)); // the crash freezes a few frames
        Assert.False(GameController.Instance.IsPaused);
        Assert.True(Until(() => Time.timeScale == 1f, 0.5f));
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void Job04_Localization()
    {
        var screen = Screen();
        // Labels show their English words on a fresh start.
        Assert.Contains("PlayText: Play", screen);
        Assert.Contains("TickerText1: Crash caravans, earn coins, upgrade your car!", screen);
        Assert.Contains("<WebsiteButton>", screen);
        var plain = B.Text("Plain", null, "plain words");
        // A TextLocalizer on words that are not a tag leaves them as they are and logs an error
        // instead of throwing.
        plain.gameObject.Add<TextLocalizer>();
        Do("wait 0.1");
        Assert.Equal("plain words", plain.text);
        Assert.Contains(Log, l => l.StartsWith("Error") && l.Contains("not a tag 'plain words'"));
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void Job05_SaveAndLoad()
    {
        // Index 0 is the Thruster humdinger, as Job09 shows.
        Assets.GameState.CurrentHumdingerIndex = 0;
        Run();
        Do("click ChallengeContinue");
        Until(() => Has("Workshop"));
        Do("click Workshop");
        Do("wait 1");
        int coins = Assets.Wallet.Coins;
        // More than the 50 coins of the first challenge, so the distance pay was added too.
        Assert.True(coins > 50);
        Restart();
        Assert.Equal(coins, Assets.Wallet.Coins);
        // The first challenge is done, so the number has moved from 0 to 1 and survives the
        // restart, as does the humdinger choice.
        Assert.Equal(1, Assets.GameState.CurrentChallengeNumber);
        Assert.Equal(0, Assets.GameState.CurrentHumdingerIndex);
        Assert.True(Has("WorkshopButton"));
        Assert.Contains("ChallengeNumber: #001", Screen());
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void Job06_Launch()
    {
        SkipTutorials();
        Do("click PlayButton");
        Do("wait 1");
        var ramp = Host.Find<RampRotation>()[0].transform;
        // The ramp turns by itself before the launch, so its angle half a second later differs.
        float angle = ramp.localEulerAngles.z;
        Do("wait 0.5");
        Assert.NotEqual(angle, ramp.localEulerAngles.z);
        // The piston sits on the fixture tail object.
        Assert.Equal("FixtureTail", Host.Find<Transform>().Single(t => t.name == "Piston").parent.name);
        Do("drag LaunchPad -300");
        Do("wait 1");
        // Reads the number in parentheses on the last log line that mentions launchforce, so a
        // line ending "launchforce (812.5)" gives 812.5; it needs a launch to have logged first.
        Func<float> force = () => float.Parse(Regex.Match(Log.Last(l => l.Contains("launchforce")), @"\((.*?)\)").Groups[1].Value);
        float strong = force();
        Assert.Equal(1, InLaunch(Statistic.CarsLaunched));
        Assert.True(Number("Distance") > 10);
        Do("click Pause");
        // Restarting from the pause menu must also lift the audio pause.
        Do("click Restart");
        Do("wait 1");
        Assert.False(AudioListener.pause);
        // The shorter pull after the restart must log a smaller force than the strong one.
        Do("drag LaunchPad -40");
        Do("wait 1");
        Assert.True(force() < strong);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void Job07_FlightAndLanding()
    {
        SkipTutorials();
        Launch();
        Do("wait 1");
        var car = Host.Find<CarController>()[0].transform;
        Assert.True(car.position.y > 1f);
        // A second after launch the car is in the air and moving.
        Assert.True(Number("Speed") > 0);
        Assert.True(Landed());
        Assert.Equal(0, Number("Speed"));
        Assert.True(Host.Find<CarPhysics>()[0].IsSleeping);
        // After landing the car shows no speed, its physics sleep and it rests at height 0.
        Assert.Equal(0f, car.position.y);
        Assert.InRange(Number("Distance") - InLaunch(Statistic.DistanceTravelled), 0, 5); // the ramp's metres come before the launch
        Assert.True(Number("Distance") > 100);
        // The camera follows the car, staying within 30 units of it along x.
        Assert.True(Math.Abs(Camera.main.transform.position.x - car.position.x) < 30f);
        // The track spawns new chunks as the car flies, so more than one exists by landing.
        Assert.True(Host.Find<ChunkProperties>().Length > 1);
        Assert.True(Host.Find<CarHealth>()[0].HasCrashed); // the floor or a caravan wrecks the Hybrid, which has no chassis
        Assert.Equal(4, Host.Find<DynamicPropController>().Count(w => w.transform.parent == null && w.name.StartsWith("Wheel"))); // not the balloons hit
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void Job08_Caravans()
    {
        SkipTutorials();
        Launch();
        Do("wait 1");
        var car = Host.Find<CarController>()[0].transform;
        // Within 5 s some caravan stands more than 20 units ahead of the car, so caravans spawn in
        // its path.
        Assert.True(Until(() => Host.Find<CaravanController>().Any(c => c.transform.position.x > car.position.x + 20f), 5f));
        Assert.True(Landed());
        for (int i = 0; i < 2 && InLaunch(Statistic.CaravanBlown) == 0; i++) // a rare launch flies over them all
        {
            Retry();
            // Each retry pulls less, -150 then -200, to land among the caravans.
            Do("drag LaunchPad " + (-150 - 50 * i));
            Assert.True(Landed());
        }
        Assert.True(InLaunch(Statistic.CaravanBlown) > 0);
        var left = Host.Find<CaravanSpawnManager>()[0].LeftLimitTransform.position.x;
        // No caravan remains behind the spawn manager's left limit.
        Assert.All(Host.Find<CaravanController>(), c => Assert.True(c.transform.position.x >= left));
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void Job09_Humdingers()
    {
        Assets.GameState.CurrentHumdingerIndex = 0;
        SkipTutorials();
        Launch();
        Do("wait 1");
        Assert.Contains("HumdingerName: Thruster", Screen());
        var humdinger = Host.Find<HumdingerController>()[0].CurrentHumdinger;
        Assert.IsType<ThrustHumdinger>(humdinger);
        // Holding the launch pad in flight fires the humdinger, counted once.
        Do("press LaunchPad");
        Assert.True(humdinger.IsActivated);
        Assert.Equal(1, InLaunch(Statistic.HumdingerActivations));
        Do("wait 0.5");
        // Thrust time grows only while the pad is held: read just before release, it stays the
        // same 0.3 s later.
        int thrust = InLaunch(Statistic.ThrustTime);
        Assert.True(thrust > 0);
        Do("release LaunchPad");
        Assert.False(humdinger.IsActivated);
        Do("wait 0.3");
        Assert.Equal(thrust, InLaunch(Statistic.ThrustTime));
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void Job10_GameOver()
    {
        Run();
        // Read before ChallengeContinue, since the coin tally starts after that panel.
        int distance = InLaunch(Statistic.DistanceTravelled), coins = Assets.Wallet.Coins;
        Do("click ChallengeContinue");
        Assert.True(Until(() => Assets.Wallet.Coins > coins, 5f));
        Do("wait 4");
        // The game over panel closed the challenge panel before the next challenge's pane could
        // show.
        Assert.DoesNotContain("CurrentChallenge", Screen()); // closed before the next challenge's pane showed
        // The music is back at full volume once the game over has settled.
        Assert.Equal(1f, GameController.Instance.MusicPlayer.CurrentTrack.GetVolume());
        // The pay is the distance over 35 rounded to the nearest coin, so 700 m pays 20 and 718 m
        // pays 21, since 20.51 rounds up.
        Assert.Equal(coins + Mathf.RoundToInt(distance / 35f), Assets.Wallet.Coins);
        // The game over shows the same distance the statistics counted.
        Assert.Equal(distance + " m", Text("GameOverDistance"));
        Do("click Retry");
        Do("wait 1");
        Assert.Contains("Distance: 0 m", Screen());
        // Retry starts a fresh launch, so the distance reads 0 and the game over has gone.
        Assert.False(Has("Retry"));
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void Job11_Challenges()
    {
        var screen = Screen();
        Assert.Contains("ChallengeText: Launch your car", screen);
        Assert.Contains("ChallengeNumber: #000", screen);
        Assert.Contains("ChallengeProgressText: 0/1", screen);
        SkipTutorials();
        Launch();
        int coins = 0;
        // Records the balance on each frame until the continue button shows, so coins holds the
        // balance from the frame before the challenge paid out.
        Assert.True(Until(() => { if (Has("ChallengeContinue")) return true; coins = Assets.Wallet.Coins; return false; }));
        // The first challenge, launching the car once, pays exactly 50 coins.
        Assert.Equal(coins + 50, Assets.Wallet.Coins);
        Do("wait 1"); // the done challenge's pane shows for its first 2 s
        screen = Screen();
        Assert.Contains("PreviousChallengeDescription: Launch your car", screen);
        Assert.Contains("PreviousChallengeReward: +50 coins", screen);
        // The next challenge asks for 120 m in one launch.
        Assert.Contains("ChallengeText: Fly 120 m in one launch", screen);
        Assert.Equal(1, Assets.GameState.CurrentChallengeNumber);
        Retry();
        Assert.Contains("ChallengeProgressText: 0/120", Screen()); // a new launch starts from nothing
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void Job12_Wallet()
    {
        Run();
        Do("click ChallengeContinue");
        Until(() => Has("Workshop"));
        Do("wait 4");
        int coins = Assets.Wallet.Coins;
        // With no purchases made, the wallet equals every coin earned in total.
        Assert.Equal(Stats.GetStatistic(Statistic.CoinsEarned, Timeframe.InTotal), coins);
        // At least the 50 challenge coins plus the distance pay, here using integer division, so
        // 718 m adds 20 here against the 21 that rounding gives.
        Assert.True(coins >= 50 + InLaunch(Statistic.DistanceTravelled) / 35);
        Do("click Workshop");
        Do("wait 1");
        Assert.Equal(coins.ToString(), Text("CoinsText"));
        Do("load Debug");
        Do("click ClearPlayerPrefs");
        // Clearing player prefs empties the wallet in memory.
        Assert.Equal(0, Assets.Wallet.Coins);
        Restart();
        // The restart brings the balance back, so it does not rest on player prefs alone.
        Assert.Equal(coins, Assets.Wallet.Coins);
        Assert.Contains("CoinsText: " + coins, Screen());
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void Job13_Store()
    {
        // 100 coins are added first so that any change from the failed purchases would show.
        Assets.Wallet.AddCoins(100);
        Do("click StoreButton");
        Do("wait 1");
        var screen = Screen();
        Assert.Contains("IAPWarningText", screen);
        Assert.Contains("NameText: POCKET OF COINS", screen);
        Assert.Contains("CoinAmount: 2500", screen);
        Assert.Contains("PriceText: $0.99", screen);
        Do("click IAPWarningOkButton");
        Do("click Coin Doubler");
        Do("click Pocket of Coins");
        Do("wait 0.5");
        Assert.Equal(100, Assets.Wallet.Coins);
        Assert.False(Assets.GameState.HasCoinDoubler);
        // Both purchases fail here: the balance stays at 100, no doubler is granted, and each
        // failure logs once.
        Assert.Equal(2, Log.Count(l => l.Contains("PurchaseFailed")));
        Do("click RestoreButton");
        Do("wait 1");
        Assert.Contains("Log: Purchases restored success: True!", Log);
        // After a restore, the purchase warning no longer shows.
        Assert.DoesNotContain("IAPWarningText", Screen());
        Do("click ResetStoreButton");
        // Resetting the store also empties the wallet.
        Assert.Equal(0, Assets.Wallet.Coins);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void Job14_CarWorkshop()
    {
        // 1500 covers the 1000 Three Wheeler and one acceleration level at 100: 1500 less 1000
        // leaves 500, less 100 leaves 400.
        Assets.Wallet.AddCoins(1500);
        Played();
        Do("click CarWorkshopButton");
        Do("wait 1");
        Assert.Contains("TutorialActivateText: You can afford the Three Wheeler!", Screen());
        Do("click RightArrow");
        Assert.Contains("CarName: Three Wheeler", Screen());
        Assert.Contains("CarPriceCoins: 1000", Screen());
        Do("click BuyCar");
        Assert.Equal(500, Assets.Wallet.Coins);
        Assert.Equal(1, Assets.GameState.CurrentCarIndex);
        Do("click BuyAcceleration");
        Assert.Equal(1, Assets.Cars[1].Acceleration.Current);
        Assert.Equal(400, Assets.Wallet.Coins);
        Assert.Contains("AccelerationLevel: Level 1", Screen());
        Do("click RightArrow");
        Do("click BuyCar");
        Assert.Contains("<StoreAlertStore>", Screen());
        // The next car costs more than the 400 left, so the store alert opens and the current car
        // stays at index 1.
        Assert.Equal(1, Assets.GameState.CurrentCarIndex);
        int coins = Assets.Wallet.Coins;
        var workshop = ChartboostSDK.CBLocation.locationFromName("Workshop");
        ChartboostSDK.Chartboost.showRewardedVideo(workshop); // a video the alert did not show pays nothing
        ChartboostSDK.Chartboost.cacheRewardedVideo(workshop);
        Do("wait 1");
        Assert.Equal(coins, Assets.Wallet.Coins);
        bool shown = false;
        // Shown through RewardedVideoAd, the video pays 100 coins, calls back and closes the
        // alert.
        Host.Find<RewardedVideoAd>()[0].ShowAd(() => shown = true);
        Do("wait 1");
        Assert.True(shown);
        Assert.Equal(coins + 100, Assets.Wallet.Coins);
        Assert.DoesNotContain("<StoreAlertStore>", Screen());
        var car = Host.Find<CarResourceLoader>()[0].transform;
        var turn = car.rotation;
        Do("drag CarSpinner 200");
        // Dragging the spinner turns the displayed car.
        Assert.NotEqual(turn, car.rotation);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void Job15_HumdingerWorkshop()
    {
        Played();
        Do("click HumdingerWorkshopButton");
        Do("wait 1");
        Assert.Contains("HumdingerName: Starter Rocket", Screen());
        Do("click RightArrow");
        Assert.Contains("HumdingerName: Spring", Screen());
        Assert.Contains("HumdingerPriceCoins: 2000", Screen());
        var humdinger = Host.Find<BounceHumdinger>().Single().transform;
        Assert.Equal("FixtureTail", humdinger.parent.name);
        // The preview stands on the fixture tail, whose parent is turned -30 degrees about the y
        // axis.
        Assert.Equal(Quaternion.Euler(0f, -30f, 0f), humdinger.parent.parent.localRotation);
        Do("click BuyHumdinger");
        Assert.Contains("<StoreAlertStore>", Screen());
        Assert.Equal(0, Assets.Wallet.Coins);
        // With no coins, nothing is paid and the selected index stays at 3 until Spring is bought.
        Assert.Equal(3, Assets.GameState.CurrentHumdingerIndex);
        Do("click StoreAlertClose");
        Assets.Wallet.AddCoins(2500);
        Do("click BuyHumdinger");
        // 2500 less the 2000 price leaves 500, and Spring becomes index 4.
        Assert.Equal(500, Assets.Wallet.Coins);
        Assert.Equal(4, Assets.GameState.CurrentHumdingerIndex);
        Assert.DoesNotContain("<BuyHumdinger>", Screen());
        Do("toggle HumdingerToggle");
        // The toggle removes the humdinger from the preview.
        Assert.Empty(Host.Find<BounceHumdinger>());
        Do("click BackButton");
        Do("wait 1");
        Restart();
        Assert.True(Assets.Humdingers[4].IsPurchased);
        // The purchase and the selection both survive a restart.
        Assert.Equal(4, Assets.GameState.CurrentHumdingerIndex);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void Job16_HumdingerTutorialAfterEquippingInTheWorkshop()
    {
        PlayerPrefs.SetInt("TUTORIAL_PHASE", 1);
        Played();
        Do("click HumdingerWorkshopButton");
        Do("wait 1");
        // Three steps left reach index 0, which the button equips instead of buying.
        for (int i = 0; i < 3; i++) Do("click LeftArrow");
        Do("click BuyHumdinger");
        Assert.Equal(0, Assets.GameState.CurrentHumdingerIndex);
        Do("click PlayButton");
        Do("wait 1");
        // With phase 1 set, the game opens on the thrust humdinger's tutorial.
        Assert.Contains("TutThrustIntroText", Screen());
        Do("drag LaunchPad -300");
        Assert.True(Until(() => Screen().Contains("TutThrustActivateText"), 5f));
        Do("press LaunchPad");
        Assert.True(Until(() => Screen().Contains("TutThrustSuccessText"), 5f));
        Do("release LaunchPad");
        // Completing that tutorial stores 1 under THRUSTTOPGRADE.
        Assert.True(Until(() => PlayerPrefs.GetInt("THRUSTTOPGRADE") == 1, 10f));
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void Job16_Tutorials()
    {
        Do("click PlayButton");
        // The first tutorial ends after a caravan is crushed and the car crashes; a rare launch does
        // neither, and the tutorial starts over with the next.
        for (int attempt = 0; PlayerPrefs.GetInt("INITIAL") != 1; attempt++)
        {
            // Gives up after three attempts, failing here, if the tutorial never completes.
            Assert.True(attempt < 3);
            // Later attempts start again from the game over of the one before.
            if (attempt > 0) Retry();
            Do("wait 1");
            Assert.Contains("TutLaunchText", Screen());
            Do("drag LaunchPad -300");
            Assert.True(Until(() => Screen().Contains("TutHumdingerText"), 5f));
            // The humdinger hint slows time to 0.2, compared to 3 decimal places.
            Assert.Equal(0.2f, Time.timeScale, 3);
            Do("press LaunchPad");
            Do("release LaunchPad");
            Assert.True(Landed());
            // Not asserted: when the tutorial did not finish, INITIAL stays unset and the loop
            // tries again.
            Until(() => PlayerPrefs.GetInt("INITIAL") == 1, 10f);
        }
        Restart();
        Do("click PlayButton");
        Do("wait 1");
        // Once done, the launch tutorial does not come back, even after a restart.
        Assert.DoesNotContain("TutLaunchText", Screen());
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void Job17_Ads()
    {
        int shown = 0;
        Action<ChartboostSDK.CBLocation> count = l => shown++;
        ChartboostSDK.Chartboost.didDisplayInterstitial += count;
        try
        {
            SkipTutorials();
            Do("click PlayButton");
            Do("wait 1");
            var session = Host.Find<AdsSessionManager>()[0].Session;
            // Set to 4 so this launch makes 5, the count at which RuleAdTests shows a retry
            // bringing an interstitial.
            session.Launches = 4;
            int landings = session.Landings;
            Do("drag LaunchPad -300");
            Assert.True(Until(() => Has("ChallengeContinue")));
            Assert.Equal(5, session.Launches);
            // Landing counts one more landing in the session.
            Assert.Equal(landings + 1, session.Landings);
            Do("click ChallengeContinue");
            Do("wait 5");
            int coins = Assets.Wallet.Coins, reward = Number("GameOverCoins");
            Do("click WatchVideo");
            Do("wait 1");
            // Watching the video pays the game-over coin amount once more.
            Assert.Equal(coins + reward, Assets.Wallet.Coins);
            Do("click Retry");
            Do("wait 1");
            // Exactly one interstitial showed between the game over and the retry.
            Assert.Equal(1, shown);
            Assert.Contains("Distance: 0 m", Screen());
        }
        finally
        {
            // Unhooked in finally so the counter does not outlive the test even when an assert
            // fails.
            ChartboostSDK.Chartboost.didDisplayInterstitial -= count;
        }
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void Job18_Leaderboards()
    {
        Run();
        Assert.Empty(Host.Find<GameCenter>());
        int best = InLaunch(Statistic.DistanceTravelled);
        Do("click ChallengeContinue");
        Do("wait 5");
        Assert.Equal(best.ToString(), Text("DistanceSignText"));
        // The best-distance sign shows this launch's distance and stands at that x position, one
        // unit per metre.
        Assert.Equal(best, Host.Find<DistanceSignPositioner>()[0].transform.position.x);
        Do("load Debug");
        Do("click OpenGameCenterTest");
        Do("wait 0.1");
        Assert.Contains("Gamecenter authenticated for Local User", Text("GameCenterLog"));
        Do("click ReportCaravans");
        // From the debug scene the leaderboard test authenticates and reports a score.
        Assert.Contains("Score report succeeded", Text("GameCenterLog"));
        Do("load Debug");
        Do("click OpenGameCenterTest");
        Do("wait 0.1");
        // Reopened, the log lists a score line of the form "<number> by 0".
        Assert.Matches(@"\d+ by 0", Text("GameCenterLog"));
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void Job19_Share()
    {
        Run();
        Do("click ChallengeContinue");
        Until(() => Has("Share"));
        Do("click Share");
        // The title is hidden while the share image is taken and shows again within half a second.
        Assert.False(Host.Find<Text>().Single(t => t.name == "GameOverTitle").enabled);
        Do("wait 0.5");
        Assert.True(Host.Find<Text>().Single(t => t.name == "GameOverTitle").enabled);
        var line = Log.Single(l => l.Contains("Share image"));
        var m = Regex.Match(line, @"Share image (\S+) with message: (.*)$");
        Assert.True(File.Exists(m.Groups[1].Value));
        Assert.EndsWith(".png", m.Groups[1].Value);
        // One log line names a png that now exists on disk and a message giving caravans crashed
        // and metres flown.
        Assert.Matches(@"I crashed \d+ caravans and flew \d+ m!", m.Groups[2].Value);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void Job20_StatisticsOnScreen()
    {
        SkipTutorials();
        Launch();
        Do("wait 1");
        Do("click Pause");
        // A fresh start has crashed no caravans yet and counts this as launch 1.
        Assert.Contains("PauseStats: 0 caravans crashed in 1 launches", Screen());
        Do("click Resume");
        Assert.True(Landed());
        int caravans = InLaunch(Statistic.CaravanBlown), distance = InLaunch(Statistic.DistanceTravelled);
        Assert.Contains("Caravans: " + caravans + " caravans", Screen());
        Do("click ChallengeContinue");
        Do("wait 5");
        // After the first run the bests equal this launch's distance and caravans.
        Assert.Contains("BestDistance: Best: " + distance + " m", Screen());
        Assert.Contains("BestCaravans: Best: " + caravans + " caravans", Screen());
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void Job21_DebugTools()
    {
        Do("load Debug");
        // The conditional spawner is absent from the debug scene.
        Assert.False(Exists("DebugConditionalSpawner"));
        Do("toggle ConsoleToggle");
        Do("click AddCoins");
        // From an empty wallet, AddCoins gives 1000.
        Assert.Equal(1000, Assets.Wallet.Coins);
        Do("key A");
        Assert.Contains("<TEST:A> TEST SEQUENCE", Text("ConsoleText"));
        // Key A starts the test sequence and halves the time scale.
        Assert.Equal(0.5f, Time.timeScale);
        Do("wait 8");
        Assert.Contains(Log, l => l.Contains("test action"));
        // Eight seconds later the sequence has run its test action and logged a statistic.
        Assert.True(Stats.GetStatistic(Statistic.PotentialFuruteStat00, Timeframe.InTotal) > 0);
        Do("click SetBalancingCars");
        // Balancing sets the third car's acceleration to 8.
        Assert.Equal(8, Assets.Cars[2].Acceleration.Current);
        Assert.True(File.Exists(Path.Combine(DataPath, "caravancrasher.log")));
        Do("click ClearSaveFile");
        // Clearing the save file deletes it from the data path.
        Assert.False(File.Exists(Path.Combine(DataPath, "caravancrasher.log")));
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void Job22_PresentationHelpers()
    {
        Func<string, Transform> find = name => Host.Find<Transform>().First(t => t.name == name);
        Transform ticker = find("TickerText1"), logo = find("Logo"), sunburst = find("Sunburst");
        Vector3 tickerAt = ticker.localPosition, logoAt = logo.position;
        Do("wait 0.3");
        Assert.NotEqual(tickerAt, ticker.localPosition);
        Assert.NotEqual(logoAt, logo.position);
        // The ticker and logo move and the sunburst turns, all within 0.3 s.
        Assert.NotEqual(Quaternion.identity, sunburst.rotation);
        Assert.True(find("ChallengeCanvas").GetComponent<Canvas>().enabled);
        Do("click WebsiteButton");
        // The website button logs its link rather than leaving the game.
        Assert.Contains("Log: OpenURL https://example.com", Log);
        SkipTutorials();
        Launch();
        Assert.False(Exists("EditorGuides"));
        Assert.Equal("Ramp", find("RampModel").GetChild(0).name);
        Assert.Equal(0.39f, find("MainLight").GetComponent<Light>().intensity, 3);
        // Recycled pieces appear during the flight and are all gone two seconds after the game
        // over.
        Assert.True(Until(() => Host.Find<RecycleAfterDelay>().Length > 0, 10f));
        Assert.True(Until(() => Has("ChallengeContinue")));
        Do("wait 2");
        Assert.Empty(Host.Find<RecycleAfterDelay>());
        // The sky stays level with the camera along x, compared to 0 decimal places.
        Assert.Equal(Camera.main.transform.position.x, find("Sky").position.x, 0);
        Assert.Empty(Exceptions);
    }
}
