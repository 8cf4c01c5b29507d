/*
 * Turns this object's x offset from a start point into whole units travelled, displays that number
 * and logs each newly reached unit to the distance statistic.
 */
using UnityEngine;

public class TripMeter : MonoBehaviour {
    [SerializeField]
    private bool _allowNegative = false;
    [SerializeField]
    private GameStats _gameStats = null;
    [SerializeField]
    private TextLocalizer _text = null;

    [SerializeField]
    private Vector3 _startPos = Vector3.zero;

    private int _prevTravelled = 0;

    private void OnEnable() {
        _prevTravelled = 0;
    }

    private void Update() {
        float travelled = transform.position.x - _startPos.x;
        if (!_allowNegative) {
            travelled = Mathf.Max(0f, travelled);
        }
        int floored = (int)Mathf.Floor(travelled);
        // Only gains are logged: going from 3 to 5 logs 2, and moving back logs nothing until the
        // distance exceeds 5 again.
        if (floored > _prevTravelled) {
            _gameStats.LogEvent(Statistic.DistanceTravelled, floored - _prevTravelled);
            _prevTravelled = floored;
        }
        _text.Format(floored);
    }

    public void Reset() {
        _prevTravelled = 0;
    }
}
