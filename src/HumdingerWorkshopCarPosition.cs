using System;
using UnityEngine;

/// <summary>
/// Turns the workshop car so that the loaded humdinger's fixture point faces the camera; Reset
/// turns it back.
/// </summary>
public class HumdingerWorkshopCarPosition : MonoBehaviour
{
    [Serializable]
    public class FixturePose
    {
        public CarFixturePoint FixturePoint;

        public Vector3 Rotation;
    }

    [SerializeField]
    private FixturePose[] _poses;

    private Transform _carTransform;
    private Quaternion _startRotation;

    public void Reset()
    {
        if (_carTransform != null)
        {
            _carTransform.localRotation = _startRotation;
        }
    }

    public void Initialize(Transform carTransform, Transform humdingerTransform, HumdingerProperties properties)
    {
        _carTransform = carTransform;
        _startRotation = carTransform.localRotation;

        foreach (var pose in _poses)
        {
            if (pose.FixturePoint == properties.FixturePoint)
            {
                carTransform.localRotation = Quaternion.Euler(pose.Rotation);
            }
        }
    }
}
