/*
 * Keeps the required Canvas off until one frame after Start. OnValidate disables it whenever the
 * component is validated in the editor, and Start re-enables it after yielding a frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Canvas))]
public class TEMPFIXNestedCanvasBug : MonoBehaviour
{
    private Canvas _canvas;

    private void OnValidate()
    {
        var canvas = GetComponent<Canvas>();
        canvas.enabled = false;
    }

    private void Awake()
    {
        _canvas = GetComponent<Canvas>();
    }

    IEnumerator Start ()
    {
        yield return null;
        _canvas.enabled = true;
    }
}
