/*
 * Spawns a pooled effect prefab and places it at the target or parents it under the target or
 * source; the token path parents its token under the spawned effect so StopAction can recycle that
 * effect.
 */
using UnityEngine;

public class SpawnAction : BaseAction
{
    #region Fields
    [SerializeField]
    private GameObject _fx;
    [SerializeField]
    private SpawnActionParent _parent;

    /// <summary>
    /// Only the most recent spawn is kept, which the token path reads right after spawning.
    /// </summary>
    private GameObject _lastSpawn;
    [SerializeField]
    private int _poolSize = 10;

    #endregion

    #region Methods
    private void OnValidate()
    {
        if (_fx == null)
        {
            Debug.LogError("No _fx prefab set for this SpawnAction!", this);
        }
    }

    public override void PerformCheckedAction(GameObject sourceGameObject, GameObject targetGameObject)
    {
        // The pool is created with the serialized size on first use, when nothing is pooled yet.
        if (_fx.CountPooled() == 0)
        {
            _fx.CreatePool(_poolSize);
        }

        _lastSpawn = _fx.Spawn();        

        switch (_parent)
        {
            case SpawnActionParent.None:
                _lastSpawn.transform.position = targetGameObject.transform.position;
                break;
            case SpawnActionParent.Target:
                // False keeps the local position, so the effect sits at its local offset from the
                // new parent.
                _lastSpawn.transform.SetParent(targetGameObject.transform, false);
                break;
            case SpawnActionParent.Source:
                _lastSpawn.transform.SetParent(sourceGameObject.transform, false);
                break;
        }
    }

    public override ActionToken PerformCheckedActionWithToken(
        GameObject sourceGameObject, GameObject targetGameObject)
    {
        PerformCheckedAction(sourceGameObject, targetGameObject);
        return CreateToken(_lastSpawn.transform);
    }

    public override void StopAction(ActionToken token)
    {
        if (token == null || token.transform.parent == null)
        {
            return;
        }

        token.transform.parent.gameObject.Recycle();
        base.StopAction(token);
    }
    #endregion
}
