/*
 * Bobs the object around its starting world position along _amplitude, completing _period cycles
 * per second; e.g. _period 1 gives one full swing each second.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class LogoWobble : MonoBehaviour
{
    private Vector3 _basePos;

    [SerializeField]
    private float _period = 1.0f;

    [SerializeField]
    private Vector3 _amplitude = Vector3.up;

    void Start ()
    {
        _basePos = transform.position;
	}

	void Update()
	{
        transform.position = _basePos + _amplitude * Mathf.Sin(Time.time * _period * Mathf.PI * 2);
	}
}
