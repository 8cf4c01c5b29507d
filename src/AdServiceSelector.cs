/*
 * Holds a serialized list of ad services; its Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.Events;

public class AdServiceSelector : MonoBehaviour
{
	#region Fields
    [SerializeField] private AdService[] _adServices;
	#endregion
	#region Methods
	
	void Start()
	{
	}
	
	void Update()
	{
	}
	#endregion
}
