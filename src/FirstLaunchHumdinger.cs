/*
 * Writes a debug log message each time the humdinger activates.
 */
using UnityEngine;

public class FirstLaunchHumdinger : BaseHumdinger
{
    protected override void OnHumdingerStart()
    {
        base.OnHumdingerStart();
        Debug.Log("Beep!");
    }
}
