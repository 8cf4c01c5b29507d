// Stands in for the Android sharing plug-in (EtceteraAndroid): logs what would be shared.
using UnityEngine;

public static class EtceteraAndroid
{
    public static void shareImageWithNativeShareIntent(string pathToImage, string message)
    {
        Debug.Log(string.Format("Share image {0} with message: {1}", pathToImage, message));
    }
}
