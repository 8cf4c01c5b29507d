/*
 * A Graphic that produces no vertices, so it renders nothing while still being a Graphic
 * component.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

//empty graphic extension to allow easier developer editing of uniform component properties across platforms
[ExecuteInEditMode]
public class MockImage : Graphic
{
    protected override void OnFillVBO(List<UIVertex> vbo) { /* DO NOTHING */ }
}
