/*
 * Plays a clip whenever the Button or Toggle on the same object is used; if no clip is assigned,
 * no listener is added.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class ButtonSfx : MonoBehaviour
{
    #region Inspector

    [SerializeField]
    private AudioClip _sfx;

    #endregion

    private void Start()
    {
        if (_sfx != null)
        {
            var button = GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(() =>
                {
                    // PlayClipAtPoint spawns a temporary one-shot source at world position
                    // (1,1,1); the toggle listener below plays on both on and off changes.
                    AudioSource.PlayClipAtPoint(_sfx, Vector3.one);
                });
            }

            var toggle = GetComponent<Toggle>();
            if (toggle != null)
            {
                toggle.onValueChanged.AddListener(v =>
                {
                    AudioSource.PlayClipAtPoint(_sfx, Vector3.one);
                });
            }
        }
    }
}
