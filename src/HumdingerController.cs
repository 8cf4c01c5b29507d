/*
 * Connects the selected humdinger to the scene. It passes the humdinger the shared input handler,
 * action context and start flag, points the energy display at its energy component, and forwards
 * caravan and floor collisions to it. Collision forwarding and enabling do nothing until a
 * humdinger is set.
 */
using UnityEngine;

public class HumdingerController : MonoBehaviour
{
    [SerializeField]
    private bool _humdingerStartsEnabled;

    [SerializeField]
    private FullscreenInputHandler _fullscreenInputHandler;

    [SerializeField]
    private GameState _gameState;

    [SerializeField]
    private ActionContext _actionContext;

    [SerializeField]
    private HumdingerEnergyUI _humdingerEnergyUI;

    [SerializeField]
    private CaravanCrashDetection _caravanCrashDetection;

    [SerializeField]
    private CarPhysics _carPhysics;

    private BaseHumdinger _currentHumdinger;

    public BaseHumdinger CurrentHumdinger { get { return _currentHumdinger; } }
    public HumdingerEnergy HumdingerEnergy { get; private set; }
    public bool IsActivated { get { return _currentHumdinger.IsActivated; } }

    private void Start()
    {
        _caravanCrashDetection.CaravanCollision += CaravanCrashDetectionOnCaravanCollision;
        _carPhysics.FloorCollision += CarPhysicsOnFloorCollision;
    }

    private void OnDestroy() {
        _caravanCrashDetection.CaravanCollision -= CaravanCrashDetectionOnCaravanCollision;
        _carPhysics.FloorCollision -= CarPhysicsOnFloorCollision;
    }

    /// <summary>
    /// The humdinger reads these values in its Start, so this must be called before that Start
    /// runs.
    /// </summary>
    public void SetHumdinger(BaseHumdinger humdinger)
    {
        _currentHumdinger = humdinger;
        _currentHumdinger.FullscreenInputHandler = _fullscreenInputHandler;
        _currentHumdinger.ActionContext = _actionContext;
        _currentHumdinger.StartEnabled = _humdingerStartsEnabled;
        HumdingerEnergy = humdinger.GetComponent<HumdingerEnergy>();
        _humdingerEnergyUI.HumdingerEnergy = HumdingerEnergy;
    }

    /// <summary>
    /// The energy display is shown or hidden together with the humdinger.
    /// </summary>
    public void SetHumdingerEnabled(bool value)
    {
        if (_currentHumdinger != null)
        {
            if (value)
            {
                _humdingerEnergyUI.Show();
                _currentHumdinger.EnableHumdinger();
            } else
            {
                _humdingerEnergyUI.Hide();
                _currentHumdinger.DisableHumdinger();
            }
        }
    }

    private void CarPhysicsOnFloorCollision()
    {
        if (_currentHumdinger != null)
        {
            _currentHumdinger.HandleFloorCollision();
        }
    }

    private void CaravanCrashDetectionOnCaravanCollision(GameObject caravan)
    {
        if (_currentHumdinger != null)
        {
            _currentHumdinger.HandleCaravanCollision(caravan);
        }
    }
}
