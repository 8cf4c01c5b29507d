/*
 * Loads the current car's model prefab from Resources when the scene starts, replacing any model
 * already loaded. The new instance is placed at the origin and optionally parented under this
 * object. Every renderer gets the override material if one is set, and unused assets are then
 * released. The collider is resized to the model's nose-to-tail length before CarLoaded reports
 * the new model's transform.
 */
using System.Collections;
using UnityEngine;

public class CarResourceLoader : MonoBehaviour
{
    [SerializeField] private bool _reparent = true;
    [SerializeField] private GameState _gameState;
    [SerializeField] private Material _overrideMaterial;
    [SerializeField] private BoxCollider2D _collider;

    private Transform _modelTransform;

    public delegate void CarLoadedHandler(Transform carTransform);

    public event CarLoadedHandler CarLoaded;

    void Start ()
    {
        Load(_gameState.CurrentCar);
    }

    public void Load(CarProperties carProperties)
    {
        LoadCarModel(carProperties.PrefabName);
    }

    private void LoadCarModel(string path)
    {
        //Load car model
        if (_modelTransform != null) Destroy(_modelTransform.gameObject);
        InstantiateAsset(Resources.Load<Transform>(path));
    }

    private IEnumerator LoadAsyncRoutine(string path)
    {
        var request = Resources.LoadAsync<Transform>(path);
        yield return request;
        InstantiateAsset(request.asset as Transform);
    }

    private void InstantiateAsset(Transform asset)
    {
        _modelTransform = (Transform)Instantiate(asset, Vector3.zero, Quaternion.identity);
        // Passing false keeps the local position and rotation, so the model sits at this object's
        // origin.
        if (_reparent) _modelTransform.SetParent(transform, false);
        
        if (_overrideMaterial != null)
        {
            foreach (var r in _modelTransform.GetComponentsInChildren<Renderer>())
            {
                r.material = _overrideMaterial;
            }
        }

        Resources.UnloadUnusedAssets();

        AlignCollider();
        
        if (CarLoaded != null) CarLoaded(_modelTransform);
    }

    private void AlignCollider()
    {
        if (_collider == null) return;

        var fixtureNose = FindFixture(CarFixturePoint.FixtureNose);
        Transform fixtureTail = FindFixture(CarFixturePoint.FixtureTail);

        // The length is the nose-to-tail distance along z minus 0.5, never less than 2. Fixtures
        // at z 1.8 and -1.7 give 3.
        float length = Mathf.Max(2,
            Mathf.Abs(fixtureNose.localPosition.z - fixtureTail.localPosition.z) - 0.5f);

        var sz = _collider.size;
        sz.x = length;
        _collider.size = sz;
    }

    private Transform FindFixture(CarFixturePoint fixturePoint)
    {
        var t = _modelTransform.FindChildRecursive(fixturePoint.ToString());
        // A missing fixture logs an error and yields null.
        if (t == null)
            Debug.LogError(string.Format("Fixture {0} not found!", fixturePoint)); 

        return t;
    }
}
