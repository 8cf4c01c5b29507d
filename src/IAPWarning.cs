/*
 * Shows the purchase warning prefab under the given parent once per device. A PlayerPrefs key
 * records that it was shown, so later runs skip it.
 */
using UnityEngine;

public class IAPWarning : MonoBehaviour
{
    private const string _IAPWarningShownKey = "IAP_WARNING_SHOWN";

    [SerializeField]
    private GameObject _IAPWarningPrefab;

    [SerializeField]
    private Transform _parent;

    #region Unity methods

    private void Start()
    {
        if (!PlayerPrefs.HasKey(_IAPWarningShownKey))
        {
            GameObject warning = (GameObject)Instantiate(_IAPWarningPrefab, Vector3.zero, Quaternion.identity);
            warning.transform.SetParent(_parent, false);
            warning.transform.SetAsLastSibling();
            PlayerPrefs.SetInt(_IAPWarningShownKey, 1);
        }
    }

    #endregion
}
