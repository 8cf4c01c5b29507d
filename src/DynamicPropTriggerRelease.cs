/*
 * Frees a prop on a 2D trigger entry, pushes it along +z with an impulse and disables the trigger.
 * OnRecycle reattaches the prop and turns the trigger back on.
 */
using UnityEngine;

public class DynamicPropTriggerRelease : MonoBehaviour
{
	[SerializeField] private Vector3 _explosionOffset;
	[SerializeField] private Collider2D _collider2D;
	[SerializeField] private DynamicPropController _prop;
    [SerializeField] private float _pushScale = 10f;

	public void OnEnable()
	{
	}

	public void OnRecycle()
	{
		_prop.ReattachProp();
		_collider2D.enabled = true;
	}

	public void OnTriggerEnter2D(Collider2D collision)
	{
		// Only x follows this object; the y and z of the offset are used as world values.
		Vector3 position = _explosionOffset;
		position.x += transform.position.x;

		_prop.ReleaseProp(position);

		var rigidBody = _prop.GetComponent<Rigidbody>();
        rigidBody.AddForce(Vector3.forward * _pushScale, ForceMode.Impulse);

        _collider2D.enabled = false;
	}
}
