// The DebugScene, built in code: the debug panel (save file, prefs, wrong tank stats, balancing cars,
// scene loading, coins and gems), the log console, the Fuse and GameCenter test screens (opened by
// buttons), the tutorial test (keys A then C) and the action test (a mover passing a trigger).
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class DebugScene
{
    public static void Build()
    {
        Common.Container();
        var ui = B.Ui("DebugCanvas", null).Add<Canvas>().transform;
        var panel = B.Ui("DebugPanel", ui).Add<DebugPanel>("_tankProperties", Assets.Cars[4]);
        B.Button("ClearSaveFile", ui, panel.ClearSaveFile);
        B.Button("ClearPlayerPrefs", ui, panel.ClearPlayerPrefs);
        B.Button("SaveIncorrectTankStats", ui, panel.SaveIncorrectTankStats);
        var balance = panel.gameObject.Add<SetBalanceCars>("_gameState", Assets.GameState, "_gameStateArchiver", GameController.Instance);
        B.Button("SetBalancingCars", ui, balance.SetBalancingCars);
        foreach (var scene in new[] { Startup.Menu, Startup.Game, Startup.CarWorkshop, Startup.HumdingerWorkshop, Startup.Store })
            B.On<string>(B.Button("Load" + scene, ui).onClick, panel.LoadScene, scene);
        B.On<int>(B.Button("AddCoins", ui).onClick, Assets.Wallet.AddCoins, 1000);
        B.On<int>(B.Button("AddGems", ui).onClick, Assets.Wallet.AddGems, 10);
        B.Ui("DebugConditionalSpawner", ui).Add<DebugConditionalSpawner>();

        var fuse = TestScreen("FuseTest", ui);
        var zone = B.Ui("FuseZone", fuse.transform).Add<InputField>();
        zone.text = Assets.RewardedZone.GetId(AdService.FusePowered);
        var fuseTest = fuse.Add<FuseTest>("_logText", B.Text("FuseLog", fuse.transform), "_zone", zone);
        B.Button("CheckAdAvailable", fuse.transform, fuseTest.CheckAdAvailable);
        B.Button("PreloadAd", fuse.transform, fuseTest.PreloadAd);
        B.Button("ShowAd", fuse.transform, fuseTest.ShowAd);
        B.Button("LogRewardedInfo", fuse.transform, fuseTest.LogRewardedInfo);
        var gameCenter = TestScreen("GameCenterTest", ui);
        var gameCenterTest = gameCenter.Add<GameCenterTest>("_output", B.Text("GameCenterLog", gameCenter.transform));
        B.Button("ReportCaravans", gameCenter.transform, gameCenterTest.ReportCaravans);
        B.Button("ShowLeaderboard", gameCenter.transform, gameCenterTest.ShowUI);

        // Each test sequence waits for its key; the phases run in turn and stay done (prefs).
        var tutorial = B.Go("TestTutorial");
        var phases = new TutorialPhase[2];
        for (int i = 0; i < phases.Length; i++)
        {
            var key = i == 0 ? KeyCode.A : KeyCode.C;
            var phase = B.Go("TestPhase" + key, tutorial.transform);
            var sequence = B.Go("TestSequence" + key, phase.transform).Add<TestTutorialSequence>("_id", "TEST:" + key, "_keyCode", key, "_timeScale", 0.5f);
            phases[i] = phase.Add<TutorialPhase>("_sequences", new[] { sequence });
        }
        tutorial.Add<InGameTutorialManager>("_tutorialPhases", phases);

        // The mover circles through the trigger, whose actions then run on it.
        var bench = B.Go("ActionBench");
        var trigger = B.Go("ActionTrigger", bench.transform).At(4f, 0f);
        trigger.Add<BoxCollider2D>();
        trigger.Add<ApplyActionOnCollision>("_action", B.Asset<TestAction>("TestAction", "_testText", "test action"));
        Host.Set(trigger.AddComponent<ApplyActionOnCollision>(), "_action", B.Asset<LogAction>("LogAction", "_gameStats", Assets.GameStats, "_statistic", Statistic.PotentialFuruteStat00));
        var mover = B.Go("ActionMover", bench.transform);
        mover.Add<BoxCollider2D>();
        mover.Add<ActionContext>("_targetGameObject", mover);
        mover.Add<TempMover>();

        // The console keeps the log across scenes; one is enough. Its toggle shows the log.
        if (Host.Find<DebugConsoleUI>().Length > 0) return;
        var console = B.Ui("DebugConsole", null);
        console.Add<Canvas>();
        var text = B.Text("ConsoleText", console.transform);
        text.gameObject.SetActive(false);
        B.On(B.Toggle("ConsoleToggle", console.transform, false).onValueChanged, (UnityAction<bool>)text.gameObject.SetActive);
        console.Add<DebugConsoleUI>("_text", text, "_dbg", Assets.DebugConsole);
    }

    /// <summary>A test screen, closed at start: Open{name} opens it, Close{name} closes it.</summary>
    private static GameObject TestScreen(string name, Transform parent)
    {
        var screen = B.Ui(name + "Screen", parent, false);
        B.On<bool>(B.Button("Open" + name, parent).onClick, screen.SetActive, true);
        B.On<bool>(B.Button("Close" + name, screen.transform).onClick, screen.SetActive, false);
        return screen;
    }
}
