/*
 * Each frame sets the local position to (cos(t*speed*_x), sin(t*speed*_y), 0) times _radius. Equal
 * _x and _y trace a circle of radius _radius.
 */
using UnityEngine;

public class TempMover : MonoBehaviour
{
    [SerializeField]
    private float _speed = 1.0f;
    [SerializeField]
    private float _x = 1.0f;
    [SerializeField]
    private float _y = 1.0f;
    [SerializeField]
    private float _radius = 4.0f;
    void Update()
    {
        transform.localPosition = new Vector3(Mathf.Cos(Time.time * _speed * _x) * _radius, Mathf.Sin(Time.time * _speed * _y) * _radius);

    }
}
