/*
 * Marker PropertyAttribute that carries no data and only tags the field it decorates.
 */
using UnityEngine;

public class SceneSelectAttribute : PropertyAttribute {
	public SceneSelectAttribute() {
	}
}
