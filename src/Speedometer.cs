/*
 * Measures this object's horizontal speed, scaled by a multiplier, either each physics step or
 * each frame depending on the update mode. It tracks the highest speed reached. The top-speed
 * event fires once speed starts to fall after a new peak, so one climb raises a single event at
 * its top instead of one per frame.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

public class Speedometer : MonoBehaviour {
    [Serializable]
    public class NewTopSpeedEvent : UnityEvent<float> {
    }

    [SerializeField]
    private AnimatorUpdateMode _updateMode = AnimatorUpdateMode.Normal;

    [SerializeField]
    private NewTopSpeedEvent _onNewTopSpeed = null;

    /// <summary>
    /// 3.6 converts metres per second into kilometres per hour.
    /// </summary>
    [SerializeField]
    private float _speedMultiplier = 3.6f;

    public float Speed {
        get {
            return _speed;
        }
    }

    private HistoryValue<float> _speed = new HistoryValue<float>(0f);
    private Vector3 _lastPosition;
    private float _topSpeed;
    private float _newTopSpeed;

    private void OnEnable() {
        _topSpeed = _newTopSpeed = 0f;
        _lastPosition = transform.position;
    }

    private void FixedUpdate() {
        if (_updateMode == AnimatorUpdateMode.AnimatePhysics) {
            MeasureSpeed();
        }
    }

    private void LateUpdate() {
        if (_updateMode == AnimatorUpdateMode.Normal) {
            MeasureSpeed();
        }
    }

    void MeasureSpeed() {
        Vector3 pos = transform.position;

        float xDist = Mathf.Abs(pos.x - _lastPosition.x);
        _speed.Value = (xDist / Time.deltaTime) * _speedMultiplier;
        _lastPosition = pos;

        _newTopSpeed = Math.Max(_speed, _newTopSpeed);

        if (_speed < _speed.LastValue && _newTopSpeed > _topSpeed) {
            _topSpeed = _newTopSpeed;
            _onNewTopSpeed.Invoke(_topSpeed);
        }
    }
}
