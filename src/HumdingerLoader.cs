/*
 * Loads the humdinger prefab named by the game state and attaches it to the car. Start loads the
 * current humdinger and then listens for the car loader, so each newly loaded car gets the
 * instance parented under its fixture transform. Load replaces any earlier instance and gives the
 * new component to the controller, or disables it when there is no controller. If the earlier
 * instance was attached, the new one is attached to the same car. In menus, a coroutine can place
 * the car and play a preview animation.
 */
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// This is the class that loads the given humdinger and positions it correctly on the car
/// </summary>
public class HumdingerLoader : MonoBehaviour
{
    [SerializeField]
    private GameState _gameState;

    [SerializeField]
    private CarResourceLoader _carLoader;

    [Header("Ingame settings")]
    [SerializeField]
    private HumdingerController _humdingerController;

    [Header("Menu settings")]
    [SerializeField]
    private bool _showHumdingerAnimationsOnLoad;

    [SerializeField]
    private float _humdingerActivationDelay = 0.2f;

    private HumdingerProperties _loadedProperties;
    private GameObject _loadedGameObject;
    private Transform _loadedCarTransform;

    /// <summary>
    /// The trigger name is hashed once here, so SetTrigger does not need the string each time.
    /// </summary>
    private int _workShopPreviewTrigger = Animator.StringToHash("WorkshopPreview");

    #region Unity methods

    private void Start()
    {
        Load(_gameState.CurrentHumdinger);
        _carLoader.CarLoaded += CarLoaderOnCarLoaded;
    }

    private void OnDestroy()
    {
        _carLoader.CarLoaded -= CarLoaderOnCarLoaded;
    }

    #endregion

    #region Private methods

    private void CarLoaderOnCarLoaded(Transform carTransform)
    {
        AttachHumdingerToCar(carTransform);
    }

    private IEnumerator ShowAnimationsRoutine()
    {
        // The positioner is optional; without it only the animation trigger runs.
        HumdingerWorkshopCarPosition positioner = GetComponent<HumdingerWorkshopCarPosition>();
        if (positioner != null)
        {
            positioner.Reset();
            positioner.Initialize(_loadedCarTransform, _loadedGameObject.transform, _loadedProperties);
        }

        // Waits so the preview animation starts after the car and humdinger have been placed.
        yield return new WaitForSeconds(_humdingerActivationDelay);
        var animator = _loadedGameObject.GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.SetTrigger(_workShopPreviewTrigger);
        }
    }

    private void AttachHumdingerToCar(Transform carTransform)
    {
        // The fixture name comes from the loaded properties, so the current humdinger is loaded
        // first if nothing has been loaded yet.
        if (_loadedProperties == null)
        {
            Load(_gameState.CurrentHumdinger);
        }

        _loadedCarTransform = carTransform;
        string fixturePointName = _loadedProperties.FixturePointName;

        // Looks up a child of the car by the fixture enum's name, such as FixtureTail for the
        // default value.
        Transform fixture = _loadedCarTransform.Find(fixturePointName);
        if (fixture == null)
        {
            throw new System.Exception(string.Format("No transform found to attach humdinger to for {0}!", fixturePointName));
        }

        AttachHumdingerToFixture(fixture);
    }

    private void AttachHumdingerToFixture(Transform fixture)
    {
        if (_loadedGameObject != null)
        {
            // The instance was created at the origin with no rotation, so keeping local values
            // places it exactly on the fixture.
            _loadedGameObject.transform.SetParent(fixture, false);
            if (_showHumdingerAnimationsOnLoad)
            {
                StartCoroutine(ShowAnimationsRoutine());
            }
        }
    }

    #endregion

    #region Public methods

    public void Load(HumdingerProperties properties)
    {
        _loadedProperties = properties;
        string prefabName = properties.PrefabName;

        Transform tempParent = null;
        // Records the old instance's parent before destroying it, so a replacement loaded mid-game
        // can be reattached to the same car.
        if (_loadedGameObject != null)
        {
            tempParent = _loadedGameObject.transform.parent;
            Destroy(_loadedGameObject);
        }

        GameObject resource = Resources.Load<GameObject>(prefabName);
        if (resource == null)
        {
            throw new System.IO.FileLoadException(string.Format("Humdinger resource {0} not found!", prefabName));
        }
        _loadedGameObject = (GameObject)Instantiate(resource, Vector3.zero, Quaternion.identity);
        BaseHumdinger humdinger = _loadedGameObject.GetComponent<BaseHumdinger>();
        if (humdinger != null)
        {
            if (_humdingerController != null)
            {
                _humdingerController.SetHumdinger(humdinger);
            }
            else
            {
                // With no controller, as in menus, the component is disabled so its Update logic
                // does not run.
                humdinger.enabled = false;
            }
        }

        if (tempParent != null)
        {
            AttachHumdingerToCar(_loadedCarTransform);
        }
        // Frees assets that nothing references any more, such as the replaced prefab.
        Resources.UnloadUnusedAssets();
    }
    #endregion
}
