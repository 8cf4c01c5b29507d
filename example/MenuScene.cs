// The MenuScene, built in code: play, store and (after the first run) workshop buttons, the audio
// toggles, the wallet, the current challenge, and the title's decorations.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class MenuScene
{
    public static void Build()
    {
        // The container is made first, so that the play, store and workshop buttons and both audio
        // setters all call into this one instance.
        var container = Common.Container();
        var canvas = B.Ui("MenuCanvas", null);
        canvas.Add<Canvas>();
        var ui = canvas.transform;

        var loading = B.Ui("LoadingPanel", ui);
        Common.Label("LoadingText", loading.transform, "[loading]");
        var loaded = new UnityEvent();
        // The same UnityEvent instance goes both to the loading panel's SetActive with false and
        // to the Preloader's OnLoaded field below.
        B.On<bool>(loaded, loading.SetActive, false);
        canvas.Add<Preloader>("OnLoaded", loaded);

        // The sunburst is given a rotation speed of 20 on z; the logo is given a period of 0.5 and
        // an amplitude of 10 on y.
        B.Ui("Sunburst", ui).Add<Image>().gameObject.Add<UnscaledTimeRotator>("_rotationSpeed", new Vector3(0f, 0f, 20f));
        B.Ui("Logo", ui).Add<Image>().gameObject.Add<LogoWobble>("_period", 0.5f, "_amplitude", new Vector3(0f, 10f, 0f));

        Common.Label("PlayText", Common.Button("PlayButton", ui, container.OpenGameScene).transform, "[play]");
        Common.Label("StoreText", Common.Button("StoreButton", ui, container.OpenStoreScene).transform, "[store]");
        // The three workshop buttons sit under one WorkshopMenu object. That object, not each
        // button, is handed to Menu as _workshopMenu.
        var workshops = B.Ui("WorkshopMenu", ui);
        Common.Label("WorkshopText", Common.Button("WorkshopButton", workshops.transform, container.OpenLastWorkshopScene).transform, "[workshop]");
        Common.Button("CarWorkshopButton", workshops.transform, container.OpenWorkshopCarScene);
        Common.Button("HumdingerWorkshopButton", workshops.transform, container.OpenWorkshopHumdingerScene);
        canvas.Add<Menu>("_gameState", Assets.GameState, "_workshopMenu", workshops);

        // Type 0 is music and type 1 is sound. The setters write the container's IsMusicEnabled
        // and AreSfxEnabled properties.
        AudioToggle("MusicToggle", ui, 0, B.Setter(container, "IsMusicEnabled"));
        AudioToggle("SfxToggle", ui, 1, B.Setter(container, "AreSfxEnabled"));
        Common.Wallet(ui);

        var nested = B.Ui("ChallengeCanvas", ui);
        nested.Add<Canvas>().enabled = false; // as TEMPFIXNestedCanvasBug.OnValidate leaves it in the editor
        nested.Add<TEMPFIXNestedCanvasBug>();
        var banner = B.Ui("ChallengeBanner", nested.transform);
        var progress = B.Ui("ChallengeProgress", banner.transform);
        banner.Add<ChallengeBanner>("_challengeProgressBackground", progress, "_challengeProgressText", B.Text("ChallengeProgressText", progress.transform),
            "_challengeText", B.Text("ChallengeText", banner.transform), "_challengeNumber", B.Text("ChallengeNumber", banner.transform), "_gameState", Assets.GameState);
        // The challenge toggle is created with true; its ChallengeButton's ToggleChallenge is
        // attached to onValueChanged.
        var toggle = B.Toggle("ChallengeToggle", nested.transform, true);
        var button = toggle.gameObject.Add<ChallengeButton>("_gameState", Assets.GameState, "_challengeHeader", B.Text("ChallengeHeader", toggle.transform),
            "_challengeText", B.Text("ChallengeButtonText", toggle.transform));
        B.On(toggle.onValueChanged, (UnityAction<bool>)button.ToggleChallenge);

        var ticker = B.Ui("Ticker", ui);
        var tickerTexts = new Text[2];
        for (int i = 0; i < 2; i++)
        {
            tickerTexts[i] = Common.Label("TickerText" + (i + 1), ticker.transform, "[ticker]").GetComponent<Text>();
            // Each ticker text gets a ContentSizeFitter that starts disabled. TextTicker then gets
            // both texts and a speed of -60 on x.
            tickerTexts[i].gameObject.Add<ContentSizeFitter>().enabled = false;
        }
        ticker.Add<TextTicker>("_texts", tickerTexts, "_speed", new Vector3(-60f, 0f, 0f));

        // The website link shows only where its page is in the player's language.
        var website = Common.Button("WebsiteButton", ui);
        // The button starts hidden. LocalizedActivate is given only English, this button's object
        // and _active true.
        website.gameObject.SetActive(false);
        B.On<string>(website.onClick, website.gameObject.Add<URLOpener>().OpenURL, "https://example.com");
        canvas.Add<LocalizedActivate>("_languages", new[] { SystemLanguage.English }, "_objectsToEnable", new[] { website.gameObject }, "_active", true);
    }

    /// <summary>A music (type 0) or sound (type 1) toggle: starts from GameController's flag and sets it when flipped.</summary>
    private static void AudioToggle(string name, Transform parent, int type, UnityAction<bool> set)
    {
        var toggle = B.Toggle(name, parent, true);
        // Every audio toggle also gets the shared click sound, Assets.ClickSfx.
        toggle.gameObject.Add<ButtonSfx>("_sfx", Assets.ClickSfx);
        toggle.gameObject.Add<InitialAudioToggleState>("_audioToggleType", type);
        // The off graphic's name comes from the toggle's: "MusicToggle" becomes "MusicOff" and
        // "SfxToggle" becomes "SfxOff". It is an Image child of the toggle.
        toggle.gameObject.Add<ToggleOffGraphic>().offGraphic = B.Ui(name.Replace("Toggle", "Off"), toggle.transform).Add<Image>();
        B.On(toggle.onValueChanged, set);
    }
}
