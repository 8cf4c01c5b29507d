/*
 * Moves the object in world space by a fixed velocity whose x part gets a random jitter at Start.
 */
using UnityEngine;

public class CaravanMovement : MonoBehaviour
{
	[SerializeField] private Vector3 _velocity;
    [SerializeField] private float _velocityVariation;

    private void Start()
    {
        _velocity.x += Random.Range(-_velocityVariation, _velocityVariation);

        // A velocity of near zero length turns the component off, so FixedUpdate stops moving it.
        if (_velocity.sqrMagnitude <= float.Epsilon)
        {
            this.enabled = false;
        }
    }

    void FixedUpdate ()
	{
		transform.Translate(_velocity * Time.deltaTime, Space.World);
	}
}
