/*
 * Treats the Text's authored content as a localization key. Awake captures the key, Start replaces
 * the text with the localized string, and Format re-localizes the key with arguments at any time.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextLocalizer : MonoBehaviour
{
    private Text _text;
    private string _tag = "[UNSET]";

    public Text Text
    {
        get { return _text; }
    }

    protected virtual void Awake()
    {
        _text = GetComponent<Text>();
        _tag = _text.text;

        // The default stays only if the authored text literally equals it, which flags an
        // unconfigured label.
        if (_tag == "[UNSET]")
        {
            Debug.LogError("UNSET ERROR", this);
        }
    }

    private void Start()
    {
        // Skips localization if the text was already changed between Awake and Start, e.g. by an
        // early Format call.
        if (_text.text == _tag)
        {
            _text.text = Localizer.Localize(_tag);
        }
    }

    public void Format(params object[] args)
    {
        _text.text = Localizer.Localize(_tag, args);
    }
}
