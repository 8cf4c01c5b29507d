/*
 * Watches the object's world x each frame and recycles it once it leaves the span between the two
 * limit transforms given to StartCheckingForRecycle.
 */
using System.Collections;
using UnityEngine;

public class CaravanRecycler : MonoBehaviour
{
	private Transform _leftLimitTransform;
	private Transform _rightLimitTransform;

	private void OnDisable()
	{
		StopAllCoroutines();
	}

    public void StartCheckingForRecycle(Transform leftTransform, Transform rightTransform)
    {
		_leftLimitTransform = leftTransform;
		_rightLimitTransform = rightTransform;
        StartCoroutine(LimitTestRoutine());
    }

	private IEnumerator LimitTestRoutine()
    {
		// The loop ends quietly if either limit transform is destroyed, and the break stops
		// checking after the recycle so it happens once.
		while (_leftLimitTransform != null && _rightLimitTransform != null)
		{
			var xPos = transform.position.x;
			if (xPos < _leftLimitTransform.position.x || xPos > _rightLimitTransform.position.x)
			{
				gameObject.Recycle();
				break;
			}

			yield return null;
		}
	}
}
