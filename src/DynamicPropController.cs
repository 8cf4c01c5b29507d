/*
 * Detaches a prop and its child rigid bodies into free physics and can later snap them back. Start
 * records the original parent and each child body's local pose. Release optionally unparents the
 * prop, makes the bodies non-kinematic and pushes them with an explosion impulse. Reattach makes
 * the bodies kinematic again and, if they were unparented, restores the parent and the recorded
 * poses.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class DynamicPropController : MonoBehaviour
{
    Transform _originalParent = null;
    Rigidbody[] _rigidbodies = null;
    LocRotScale[] _locRotScales = null;

    [SerializeField]
    bool _unparentOnRelease = true;

    [SerializeField]
    float _explosionScaleFactor = 1;

    bool _isAttached = true;

    void Start()
    {
        _rigidbodies = GetComponentsInChildren<Rigidbody>();
        _originalParent = transform.parent;

        _locRotScales = new LocRotScale[_rigidbodies.Length];
        for (int i = 0; i < _locRotScales.Length; ++i)
        {
            // Entry i matches body i in _rigidbodies, which RestoreTransforms relies on.
            _locRotScales[i].GetFromTransform(_rigidbodies[i].transform);
        }
    }

    public void ReleaseProp()
    {
        Vector3 explosionPosition = transform.root.position;
        // The default blast source is four units lower in x than the root, so parts are pushed
        // mostly toward positive x.
        explosionPosition.x -= 4;
        ReleaseProp(explosionPosition);
    }
    public void ReleaseProp(Vector3 explosionPosition)
    {
        _isAttached = false;
        if (_unparentOnRelease)
        {
            transform.SetParent(null);
        }

        SetKinematic(false);

        if (_explosionScaleFactor > 0)
        {
            AddExplosionForce(explosionPosition);
        }
    }

    public void ReattachProp()
    {
        // A prop that was never released is left untouched.
        if (_isAttached)
            return;

        SetKinematic(true);

        if (_unparentOnRelease)
        {
            transform.SetParent(_originalParent, false);
            RestoreTransforms();
        }
    }

// private:
    void SetKinematic(bool isKinematic)
    {
        for (int i = 0; i < _rigidbodies.Length; ++i)
        {
            _rigidbodies[i].isKinematic = isKinematic;
        }
    }

    void RestoreTransforms()
    {
        for (int i = 0; i < _locRotScales.Length; ++i)
        {
            _locRotScales[i].ApplyToTransform(_rigidbodies[i].transform);
        }
    }

    void AddExplosionForce(Vector3 origin)
    {
        for( int i = 0; i < _rigidbodies.Length; ++i)
        {
            _rigidbodies[i].AddExplosionForce(
                15 * _explosionScaleFactor,
                origin,
                16,
                4,
                ForceMode.Impulse);
        }
    }
}
