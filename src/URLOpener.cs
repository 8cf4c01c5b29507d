/*
 * Passes the given string straight to Application.OpenURL with no checks.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class URLOpener : MonoBehaviour
{
    //gets called through UI events
    public void OpenURL(string url)
    {
        Application.OpenURL(url);
    }
}
