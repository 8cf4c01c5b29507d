/*
 * Stores an icon sprite that is assigned in the inspector.
 */
using UnityEngine;

public class InventoryItem : MonoBehaviour 
{
    #region Public

    [SerializeField]
    private Sprite _icon;

    #endregion
}
