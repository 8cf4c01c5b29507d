/*
 * Destroys its own object on Start, leaving it only in edit mode.
 */
using UnityEngine;

public class RemoveRuntime : MonoBehaviour {

	void Start () { Destroy(gameObject); }
}
