/*
 * Holds a serialized wallet reference; its Start method has an empty body.
 */
using UnityEngine;
using UnityEngine.UI;

public class Inventory : MonoBehaviour 
{
    #region Private vars

    [SerializeField]
    private Wallet _wallet;

    #endregion

    #region Unity methods

	private void Start ()
    {
    }
	
    #endregion
}
