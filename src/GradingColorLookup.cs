/*
 * Applies a color-grading lookup texture to the rendered frame. Each render it checks that the
 * table is square, derives its grid sizes, passes them to the effect material and blits source to
 * destination through it.
 */
using System;
using UnityEngine;
[AddComponentMenu("Image Effects/Color Adjustments/Grading LookUp")]
[ExecuteInEditMode]
public class GradingColorLookup : ImageEffectBase
{
    [SerializeField]
    private Texture _lookupTable; 
    [SerializeField]
    [Range(0, 0.05f)]
    private float _safetyPadding = 0.02f;

    private void OnRenderImage (RenderTexture source, RenderTexture destination)
    {
        // A non-square table skips the blit entirely for this frame.
        if (_lookupTable.width != _lookupTable.height)
        {
            Debug.Log("lookupTable needs to be square");
            return;
        }
        // This is the cube root of the width. A square table of width W holds W² = dim⁶ cells, so
        // when the result is 4 (W = 64), each channel gets 16 steps, laid out as a 4×4 grid of
        // 16×16 tiles.
        int dim = (int)Mathf.Pow(_lookupTable.width, 1f/3f);

        material.SetTexture("_LookUpTex", _lookupTable);
        material.SetFloat("_ChannelDim", dim * dim);
        material.SetFloat("_SqrtDim", dim);
        material.SetFloat("_InvSqrtDim", 1.0f / dim);
        material.SetFloat("_SafetyPadding", _safetyPadding);

        Graphics.Blit(source, destination, material);
    }
}
