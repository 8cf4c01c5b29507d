/*
 * In Start, instantiates a model from a Resources path at the origin, optionally parents it here,
 * and then asks Unity to unload unused assets.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class LoadModelResource : MonoBehaviour
{
    #region Inspector

	[ResourceSelect("", "*.fbx")]
    [SerializeField]
    private string _path;

    [SerializeField]
    private bool _reparent = true;

    #endregion

    #region Unity Hooks
    private void Start()
    {
        LoadResource();
    }
    #endregion

    #region Private Methods
    private void LoadResource()
    {
        var prefab = Resources.Load<Transform>(_path);
        var instance = (Transform)Instantiate(prefab, Vector3.zero, Quaternion.identity);
        // Renamed to drop the "(Clone)" suffix that Instantiate adds.
        instance.gameObject.name = prefab.name;

        if (_reparent)
        {
            // With worldPositionStays false, the zero position and identity rotation become local
            // values under this object.
            instance.SetParent(transform, false);
        }

        Resources.UnloadUnusedAssets();
    }
    #endregion
}
