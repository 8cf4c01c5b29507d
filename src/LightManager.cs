/*
 * Drives the ambient light and two lights from a few ratios each frame. The ambient ratio splits
 * light between ambient and the lights, the fill ratio splits the rest between the fill and main
 * light, and saturation blends both light colors toward a shared gray.
 */
using System;
using UnityEngine;

public class LightManager : MonoBehaviour
{
    [SerializeField]
    private Color _ambientMax;
    [SerializeField]
    [Range(0,1)]
    private float _ambientRatio = 0.5f;
    private Color _ambient;

    [SerializeField]
    [Range(0, 3)]
    private float _brightness = 1.3f;
    private float _brightnessCompensation;
    
    private Color _desaturated;
    [SerializeField]
    private Color _fillColor;
    [Range(0,1)]
    [SerializeField]
    private float _fillRatio = 0.4f;
    [SerializeField]
    private Light _fillLight;

    [SerializeField]
    private Color _mainColor;
    [SerializeField]
    private Light _mainLight; 
    
    [Range(0, 1)]
    [SerializeField]
    private float _saturation = 0.5f;
    	
    private void Start ()
    {
        // The average gray of both colors is taken once here, so later color changes affect
        // neither the compensation nor the gray blend target.
        var brightness = (_fillColor.grayscale + _mainColor.grayscale)* 0.5f;
        _brightnessCompensation = brightness;
            _desaturated = new Color(brightness, brightness, brightness, 1);        
    }

    void Update ()
    {
        // Color.Lerp clamps its factor, so the ambient never goes past _ambientMax.
        _ambient = Color.Lerp(Color.black, _ambientMax, _ambientRatio * (_brightness * _brightnessCompensation));
        RenderSettings.ambientLight = _ambient;

	    // With the defaults (ambient 0.5, fill 0.4, brightness 1.3), fill gets 0.5×0.4×1.3 = 0.26
	    // and main gets 0.5×0.6×1.3 = 0.39. Together they always make (1 − ambientRatio) ×
	    // brightness.
	    _fillLight.intensity = (1 - _ambientRatio) * (_fillRatio) * _brightness;
	    _mainLight.intensity = (1 - _ambientRatio) * (1 - _fillRatio) * _brightness;
      
	    // Saturation 0 gives the gray from Start; saturation 1 gives the full configured color.
	    _mainLight.color = Color.Lerp(_desaturated, _mainColor, _saturation);
        _fillLight.color = Color.Lerp(_desaturated, _fillColor, _saturation);
    }
}
