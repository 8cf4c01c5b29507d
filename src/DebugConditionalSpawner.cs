/*
 * On Start destroys every object in the console-disabled and cheat-disabled lists, then destroys
 * its own object.
 */
using UnityEngine;

public class DebugConditionalSpawner : MonoBehaviour
{
	[SerializeField] private GameObject[] _consoleEnabled;
	[SerializeField] private GameObject[] _cheatsEnabled;
	[SerializeField] private GameObject[] _consoleDisabled;
	[SerializeField] private GameObject[] _cheatsDisabled;

	private void Start()
	{
		DeleteObjects(_consoleDisabled);
		DeleteObjects(_cheatsDisabled);
		Destroy(gameObject);
	}

	/// <summary>
	/// Instantiates each prefab at the origin under this object's parent, keeping local transforms,
	/// and moves it to the end of the sibling order.
	/// </summary>
	private void SpawnObjects(GameObject[] objects)
	{
		for (int i = 0; i < objects.Length; i++)
		{
			var spawned = (GameObject)Instantiate(objects[i], Vector3.zero, Quaternion.identity);
			spawned.transform.SetParent(transform.parent, false);
			spawned.transform.SetAsLastSibling();
		}
	}

	private void DeleteObjects(GameObject[] objects)
	{
		for (int i = 0; i < objects.Length; i++)
		{
			Destroy(objects[i]);
		}
	}
}
