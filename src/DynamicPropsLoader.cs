/*
 * Spawns a wheel prop under each wheel mount and lifts the parent so the wheels rest on the road.
 * Start finds the lowest mount in local space and computes a released height that puts that mount
 * at road level. It adds one wheel half-height to get the attached height and applies it.
 * ReleaseWheels and ReattachWheels forward to every prop, serialized extras included, and switch
 * the parent between the two heights.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicPropsLoader : MonoBehaviour
{
    const float _roadHeight = 0.08f;

    DynamicPropController CreateWheel(Transform wheelTransform)
    {
        DynamicPropController wheel = (DynamicPropController)Instantiate(
            _wheelPrefab, 
            Vector3.zero,
            Quaternion.identity);

        wheel.transform.SetParent(wheelTransform, false);

        if (_flipLeftWheels && wheelTransform.name.ToLower().Contains("left"))
        {
            // Mirrored on x for mounts whose name contains left in any letter case.
            wheel.transform.SetLocalScaleX(-1);
        }

        return wheel;
    }

    [SerializeField]
    DynamicPropController _wheelPrefab = null;
    [SerializeField]
    Transform[] _wheelTransforms = null;
    [SerializeField]
    List<DynamicPropController> _props = null;

    [SerializeField]
    bool _flipLeftWheels = true;

    float _wheelsAttachedYPosition;
    float _wheelsReleasedYPosition;

    void Start()
    {
        var furthestWheelLocalPosition = Vector3.zero;

        for( int i = 0; i < _wheelTransforms.Length; ++i )
        {
            _props.Add(CreateWheel(_wheelTransforms[i]));

            var wheelLocalPosition = transform.InverseTransformPoint(_wheelTransforms[i].position);
            // Only mounts below zero count; if none is below zero, the height is computed from
            // zero.
            if (wheelLocalPosition.y < furthestWheelLocalPosition.y)
            {
                furthestWheelLocalPosition = wheelLocalPosition;
            }
        }

        // The last prop, which is the last wheel created, serves as the size reference for every
        // wheel.
        Renderer wheelRenderer = _props[_props.Count - 1].GetComponent<Renderer>();

        _wheelsReleasedYPosition = -furthestWheelLocalPosition.y + _roadHeight;
        // Example: lowest mount at -0.4 gives released 0.48 and, with extents 0.3, attached 0.78.
        _wheelsAttachedYPosition = _wheelsReleasedYPosition + wheelRenderer.bounds.extents.y;

        SetParentYPosition(_wheelsAttachedYPosition);
    }

    void SetParentYPosition(float height)
    {
        if (transform.parent != null)
        {
            transform.parent.SetLocalPositionY(height);
        }
    }

    public void ReleaseWheels()
    {
        if (_props == null)
            return;

        foreach (DynamicPropController prop in _props)
        {
            prop.ReleaseProp();
        }

        SetParentYPosition(_wheelsReleasedYPosition);
    }

    public void ReattachWheels()
    {
        if (_props == null)
            return;

        foreach (DynamicPropController prop in _props)
        {
            prop.ReattachProp();
        }

        SetParentYPosition(_wheelsAttachedYPosition);
    }
}
