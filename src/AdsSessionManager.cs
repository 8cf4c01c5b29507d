/*
 * Shares one AdsSession across all manager instances through a static field and bumps its counters
 * on launches and landings, firing a serialized event after each change.
 */
using UnityEngine;
using UnityEngine.Events;

public class AdsSessionManager : MonoBehaviour
{
    public const float SafetyTimeOut = 5f;

    [SerializeField] private UnityEvent _onSessionUpdated;

    private static AdsSession _session;

    public AdsSession Session
    {
        get { return _session; }
    }

    private void Awake()
    {
        // Only the first Awake creates the session; later managers reuse the existing counts.
        if (_session == null)
        {
            _session = new AdsSession();
        }
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    public void RegisterCarLaunch()
    {
        _session.Launches++;
        _onSessionUpdated.Invoke();
    }

    public void RegisterCarLanding()
    {
        _session.Landings++;
        _onSessionUpdated.Invoke();
    }
}
