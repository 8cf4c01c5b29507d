// Scene pieces that every scene uses: the GameController container, events, buttons with their
// click sound, localized labels and the wallet display.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Common
{
    /// <summary>The scene's GameControllerContainer (makes the GameController from its prefab in the first scene).</summary>
    public static GameControllerContainer Container(UnityEvent onPaused = null, UnityEvent onResumed = null)
    {
        return B.Go("GameControllerContainer").Add<GameControllerContainer>("_gameControllerPrefab", Assets.GameControllerPrefab,
            "_onGamePaused", onPaused ?? new UnityEvent(), "_onGameResumed", onResumed ?? new UnityEvent());
    }

    /// <summary>An event wired to the given methods, as the editor does.</summary>
    public static UnityEvent Event(params UnityAction[] calls)
    {
        var evt = new UnityEvent();
        B.On(evt, calls);
        return evt;
    }

    /// <summary>A button that plays the click sound (ButtonSfx) and calls the given methods.</summary>
    public static Button Button(string name, Transform parent, params UnityAction[] onClick)
    {
        var button = B.Button(name, parent, onClick);
        button.gameObject.Add<ButtonSfx>("_sfx", Assets.ClickSfx);
        return button;
    }

    /// <summary>A text whose authored content is a language tag (TextLocalizer, or a subclass).</summary>
    public static T Label<T>(string name, Transform parent, string tag) where T : TextLocalizer
    {
        return B.Text(name, parent, tag).gameObject.Add<T>();
    }

    public static TextLocalizer Label(string name, Transform parent, string tag) { return Label<TextLocalizer>(name, parent, tag); }

    /// <summary>The wallet's coins and gems (WalletContentsText with CoinsText and GemsText).</summary>
    public static WalletContentsText Wallet(Transform parent)
    {
        var go = B.Ui("Wallet", parent);
        return go.Add<WalletContentsText>("_wallet", Assets.Wallet, "_coinsText", Label<AnimatedNumberTextLocalizer>("CoinsText", go.transform, "[walletcoins]"),
            "_gemsText", Label("GemsText", go.transform, "[walletgems]"));
    }
}
