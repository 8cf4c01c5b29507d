/*
 * Swings the local rotation back and forth between two Euler angles. PingPong runs from 0 to 1 in
 * 1/_frequency seconds and back again, so a frequency of 0.5 gives 2 s each way.
 */
using UnityEngine;

public class RampRotation : MonoBehaviour
{
    [SerializeField]
    private Vector3 _startRotation;
    [SerializeField]
    private Vector3 _endRotation;
    [SerializeField]
    private float _frequency;

    private float _accumulatedTime;

    private void Awake()
    {
        _accumulatedTime = 0f;
    }

    private void Update()
    {
        _accumulatedTime += Time.deltaTime;
        transform.localEulerAngles = Vector3.Lerp(_startRotation, _endRotation, Mathf.PingPong(_accumulatedTime * _frequency, 1));
    }
}
