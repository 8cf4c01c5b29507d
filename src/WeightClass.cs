/*
 * Shows a car's weight class as localized text on the sibling Text component; a value other than
 * Light, Medium or Heavy leaves the previous text unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeightClass : MonoBehaviour
{
    Text _text;

    void Awake()
    {
        _text = GetComponent<Text>();
    }

    public void Set(CarWeight carWeight)
    {
        switch(carWeight)
        {
            case CarWeight.Light:
                _text.text = Localizer.Localize("[weightlight]");
                break;
            case CarWeight.Medium:
                _text.text = Localizer.Localize("[weightmedium]");
                break;
            case CarWeight.Heavy:
                _text.text = Localizer.Localize("[weightheavy]");
                break;
        }
    }
}
