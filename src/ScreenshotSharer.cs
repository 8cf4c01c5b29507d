/*
 * Shares a screenshot with a localized score message. ShareScreenshot builds the text from the
 * current launch's stats. A coroutine then hides chosen UI graphics, captures the frame into a PNG
 * in the temporary cache, restores the graphics and hands the file path to the native Android
 * share intent.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ScreenshotSharer : MonoBehaviour
{
    private const string _tempScreenshotFileName = "zalneren_cc_share_screenshot.png";

    [SerializeField]
    private GameState _gameState;

    [SerializeField]
    private string _shareTag = "[sharescore]";

    [SerializeField]
    private GameObject[] _uiObjectsToHide;

    private Graphic[] _graphicsToHide;

    private void Start()
    {
        // Collects the UI graphics under the listed objects once at Start, so graphics added later
        // aren't hidden.
        _graphicsToHide = _uiObjectsToHide.SelectMany(go => go.GetComponentsInChildren<Graphic>()).ToArray();
    }

    public void ShareScreenshot()
    {
        var caravansBlown = _gameState.GameStats.GetStatistic(Statistic.CaravanBlown, Timeframe.InLaunch);
        var lengthInMeters = _gameState.GameStats.GetStatistic(Statistic.DistanceTravelled, Timeframe.InLaunch);

        var localizedMessageText = Localizer.Localize(_shareTag, caravansBlown, lengthInMeters);
        
        StartCoroutine(SaveScreenshot(path =>
        {
            EtceteraAndroid.shareImageWithNativeShareIntent(path, localizedMessageText);
        }));
    }

    private IEnumerator SaveScreenshot(Action<string> completionHandler)
    {
        // Only graphics enabled right now are hidden, so exactly these are re-enabled afterwards.
        var hiddenGraphics =
            _graphicsToHide.Where(g => g.enabled)
                .ToArray();

        foreach (var graphic in hiddenGraphics)
        {
            graphic.enabled = false;
        }

        // Reading pixels after the end of the frame captures the fully rendered frame without the
        // hidden graphics.
        yield return new WaitForEndOfFrame();
        var tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        var bytes = tex.EncodeToPNG();
        Destroy(tex);

        var path = Path.Combine(Application.temporaryCachePath, _tempScreenshotFileName);
        // The file name is fixed, so each share overwrites the previous screenshot.
        File.WriteAllBytes(path, bytes);

        foreach (var graphic in hiddenGraphics)
        {
            graphic.enabled = true;
        }

        // Waits for a frame end so the restored UI renders before the share opens.
        yield return new WaitForEndOfFrame();
        completionHandler(path);
    }
}
