/*
 * Coordinates one car's launch cycle across its sibling components. Reset puts physics, spin,
 * health, trip meter, trail and humdinger back at rest and raises OnReset. Launch turns a force
 * and an angle into an impulse and switches those effects on, while LastHopeLaunch allows one
 * extra relaunch per reset. The drag launcher's ready event is relayed as _onCarReadyForLaunch.
 * Start registers the car with GameController and then calls Reset, so the components fetched in
 * Awake must already be present.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

[RequireComponent(typeof(CarPhysics))]
[RequireComponent(typeof(TripMeter))]
[RequireComponent(typeof(HumdingerController))]
[RequireComponent(typeof(TrailRenderer))]
[RequireComponent(typeof(CarSpin))]
[RequireComponent(typeof(CarHealth))]
public class CarController : MonoBehaviour
{
    [SerializeField]
    private DragLauncher _dragLauncher;

    [SerializeField]
    private BaseAction _lastHopeAction;

    [SerializeField]
    private BaseAction _perfectLaunchAction;

    [SerializeField]
    private GameObject _carModelFixture;

    [SerializeField]
    private UnityEvent _onReset;

    [SerializeField]
    private UnityEvent _onCarReadyForLaunch;

    [SerializeField]
    private UnityEvent _onLaunching;

    [SerializeField]
    private UnityEvent _onLaunched;

    [SerializeField]
    private UnityEvent _onLastHopeUsed;

    private CarPhysics _carPhysics;
    private CarSpin _carSpin;
    private CarHealth _carHealth;
    private TripMeter _tripmeter;
    private HumdingerController _humdingerController;
    private TrailRenderer _trailRenderer;

    /// <summary>
    /// Set by the one allowed LastHopeLaunch and cleared only by Reset.
    /// </summary>
    private bool _usedLastHope;

    public UnityEvent OnReset
    {
        get
        {
            return _onReset;
        }
    }

    public UnityEvent OnLaunched
    {
        get
        {
            return _onLaunched;
        }
    }

    public bool UsedLastHope
    {
        get
        {
            return _usedLastHope;
        }
    }

    void Awake()
    {
        _carPhysics = GetComponent<CarPhysics>();
        _carSpin = GetComponent<CarSpin>();
        _carHealth = GetComponent<CarHealth>();
        // GetComponentInChildren searches this object and then its children.
        _tripmeter = GetComponentInChildren<TripMeter>();
        _trailRenderer = GetComponentInChildren<TrailRenderer>();
        _humdingerController = GetComponentInChildren<HumdingerController>();
    }

    // Use this for initialization
    void Start()
    {
        GameController.Instance.CarTransform = transform;

        // The launcher's event field is accessed directly; arriving at the launch position is
        // forwarded as _onCarReadyForLaunch.
        _dragLauncher._onCarOnLaunchPosition.AddListener(OnCarReady);

        Reset();
    }

    void OnCarReady()
    {
        _onCarReadyForLaunch.Invoke();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Because of the Conditional attribute, calls to this method are compiled out unless
    /// UNITY_EDITOR is defined.
    /// </summary>
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    private void HandleDebugInput()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            _carHealth.CrashCar();
            _carPhysics.SetSpeed(0);
        }

        if (Input.GetKeyDown(KeyCode.P))
        {
            Debug.Break();
        }

        if (Input.GetMouseButton(2))
        {
            Vector3 mousePos = Input.mousePosition;
            // Uses the car's depth in front of the main camera, so the mouse converts to a world
            // point at the car's distance; z is then flattened to 0.
            mousePos.z = Camera.main.transform.InverseTransformPoint(transform.position).z;
            Vector3 mouseInWorld = Camera.main.ScreenToWorldPoint(mousePos);
            mouseInWorld.z = 0;
            transform.position = mouseInWorld;
        }
    }

    public void Reset()
    {
        _usedLastHope = false;
        _carHealth.Reset();
        _carPhysics.Reset();
        _carSpin.Reset();
        // Spin stays off until Launch turns it on again.
        _carSpin.enabled = false;
        _tripmeter.Reset();

        // A trail time of 0 hides the trail while at rest; Launch and LastHopeLaunch set it back
        // to 1.
        _trailRenderer.time = 0;
        _humdingerController.SetHumdingerEnabled(false);
        _onReset.Invoke();
    }

    public void Launching()
    {
        _onLaunching.Invoke(); //Notify of launch started
    }

    public void Launch(float force, float angle, bool isPerfect = false)
    {
        // The angle arrives in degrees; for example, force 10 at 30° gives an impulse of (8.66, 5,
        // 0).
        angle = angle * Mathf.Deg2Rad;
        Vector3 dir = new Vector3(Mathf.Cos(angle) * force, Mathf.Sin(angle) * force, 0);

        _carPhysics.Wakeup();
        _carPhysics.ApplyImpulse(dir);

        _carSpin.enabled = true;
        _trailRenderer.time = 1;

        _humdingerController.SetHumdingerEnabled(true);

        if (isPerfect)
        {
            // A perfect launch also runs an action on the model fixture and emits its own event,
            // besides the general launch event below.
            _perfectLaunchAction.PerformAction(_carModelFixture, _carModelFixture);
            EventTracker.Emit("Game:LaunchedCarPerfect");
        }

        _onLaunched.Invoke();
        EventTracker.Emit("Game:LaunchedCar");
    }

    public void LastHopeLaunch()
    {
        // Only one last-hope relaunch is allowed per Reset; later calls do nothing.
        if (_usedLastHope)
        {
            return;
        }
        _usedLastHope = true;
        // Unlike Launch, no impulse is applied and spin is not changed here; _lastHopeAction is
        // performed on this car instead.
        _carPhysics.Reset();
        _carHealth.Reset();
        _trailRenderer.time = 1;

        _humdingerController.SetHumdingerEnabled(true);

        _carPhysics.Wakeup();

        _lastHopeAction.PerformAction(gameObject, gameObject);

        _onLastHopeUsed.Invoke();
    }

    public void RandomLaunch()
    {
        Reset();
        // The coroutine waits one frame after Reset, then launches with an integer strength from 8
        // to 17, since the integer Random.Range excludes its upper bound.
        StartCoroutine(RandomLaunchRoutine());
    }

    private IEnumerator RandomLaunchRoutine()
    {
        yield return null;
        _dragLauncher.Launch(Random.Range(8, 18));
    }
}
