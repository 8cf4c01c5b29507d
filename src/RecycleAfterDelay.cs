/*
 * Each time the object is enabled, this waits _delay scaled seconds and then recycles its
 * GameObject. Deactivating the object earlier cancels the wait.
 */
using System.Collections;
using UnityEngine;

public class RecycleAfterDelay : MonoBehaviour
{
	[SerializeField]
	private float _delay = 1;

	private void OnEnable()
	{
		StartCoroutine(RecycleRoutine());
	}

	private IEnumerator RecycleRoutine()
	{
		yield return new WaitForSeconds(_delay);
		gameObject.Recycle();
	}
}
