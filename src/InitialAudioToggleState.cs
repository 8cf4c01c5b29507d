/*
 * Sets a Toggle's starting state once in Start from the music or sound-effect flag on
 * GameController.Instance.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class InitialAudioToggleState : MonoBehaviour
{
    private enum AudioToggleType
    {
        Music,
        Sfx
    }

    [SerializeField]
    private AudioToggleType _audioToggleType;

    private void Start()
    {
        var toggle = GetComponent<Toggle>();

        var enabled = false;
        switch(_audioToggleType)
        {
            case AudioToggleType.Music:
                enabled = GameController.Instance.IsMusicEnabled;
                break;

            case AudioToggleType.Sfx:
                enabled = GameController.Instance.AreSfxEnabled;
                break;
        }

        // Setting isOn fires the toggle's onValueChanged listeners when the value differs from its
        // current one.
        toggle.isOn = enabled;
    }
}
