/*
 * A button that flips the music or sound-effect flag held on GameController.Instance and swaps its
 * image between on and off sprites. ToggleMusic and ToggleSfx flip their own flag whatever
 * _audioToggleType is set to. The sprite always reflects the flag chosen by _audioToggleType.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class AudioToggleButton : MonoBehaviour
{
    private enum AudioToggleType
    {
        Music,
        Sfx
    }

    [SerializeField]
    private AudioToggleType _audioToggleType;

    [SerializeField]
    private Image _image;

    [SerializeField]
    private Sprite _onImage;

    [SerializeField]
    private Sprite _offImage;

    /// <summary>
    /// Defers the first sprite refresh by one frame after Start is called.
    /// </summary>
    private IEnumerator Start()
    {
        yield return null;

        UpdateState();
    }

    public void ToggleMusic()
    {
        GameController.Instance.IsMusicEnabled = !GameController.Instance.IsMusicEnabled;
        UpdateState();
    }

    public void ToggleSfx()
    {
        GameController.Instance.AreSfxEnabled = !GameController.Instance.AreSfxEnabled;
        UpdateState();
    }

    private void UpdateState()
    {
        if (IsAudioEnabled())
        {
            _image.sprite = _onImage;
        }
        else
        {
            _image.sprite = _offImage;
        }

        // Resizes the Image to the chosen sprite's pixel size, so the on and off sprites may
        // differ in size.
        _image.SetNativeSize();
    }

    private bool IsAudioEnabled()
    {
        switch (_audioToggleType)
        {
            case AudioToggleType.Music:
                return GameController.Instance.IsMusicEnabled;

            case AudioToggleType.Sfx:
                return GameController.Instance.AreSfxEnabled;
        }

        // Reached only for values outside the two defined members, which are then shown as off.
        return false;
    }
}
