/*
 * Each time this component is enabled, sets a list of objects active or inactive, but only when
 * the device's system language is in the configured list. Otherwise the objects are left as they
 * are.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;

public class LocalizedActivate : MonoBehaviour
{
    [SerializeField]
    private SystemLanguage[] _languages;

    [SerializeField]
    private GameObject[] _objectsToEnable;

    [SerializeField]
    private bool _active;

    #region Unity Hooks
    void OnEnable()
    {
        if (_languages.Contains(Application.systemLanguage))
        {
            foreach (var go in _objectsToEnable)
            {
                go.SetActive(_active);
            }
        }
    }
    #endregion
}
