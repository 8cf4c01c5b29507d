/*
 * Runs a serialized action on whatever this object touches, by trigger or collision, with the
 * touched object's ActionContext as target and this object as source, then can recycle an object.
 */
using System.Collections;
using UnityEngine;

public class ApplyActionOnCollision : MonoBehaviour
{
    #region Fields

    [SerializeField] private BaseAction _action;
    [SerializeField] private bool _destroyAfterEffectIsApplied;
    [SerializeField] private GameObject _gameObjectToDestroy;

    #endregion

    #region Methods

    private void OnTriggerEnter2D(Collider2D other)
    {
        ActionContext context = other.gameObject.GetComponent<ActionContext>();
        ApplyAction(context);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        ActionContext context = collision.gameObject.GetComponent<ActionContext>();
        ApplyAction(context);
    }

    private void ApplyAction(ActionContext context)
    {
        // Touching an object without ActionContext only logs a warning; no action runs and nothing
        // is recycled.
        if (context == null)
        {
            Debug.LogWarning("No context found for action to perform on.", this);
            return;
        }

        context.PerformAction(_action, gameObject);

        if(_destroyAfterEffectIsApplied)
        {
            // Falls back to this object when no separate object to destroy is set.
            GameObject destroyThis = _gameObjectToDestroy == null ? gameObject : _gameObjectToDestroy;
            StartCoroutine(RecycleRoutine(destroyThis));
        }
    }

    private IEnumerator RecycleRoutine(GameObject objectToDestroy)
    {
        // Recycling is deferred to the end of the frame rather than done inside the physics
        // callback.
        yield return new WaitForEndOfFrame();
        objectToDestroy.Recycle();
    }

    #endregion
}
