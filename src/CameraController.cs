/*
 * Keeps the camera framed on a moving target once per physics step. It smooths the target's x and
 * y toward a followed point, clamps x against a left limit, and picks a camera distance from a
 * curve keyed on the smoothed height. It then moves the camera so the world point at a fixed
 * viewport position lines up with the target's x and the floor's y. SetTargetInstant,
 * SetTargetSmoothly and SetCloseTargetSmoothly change the followed transform. _targetPosition and
 * the two SmoothDamp velocities carry the smoothing state between calls, and Awake must have
 * fetched the Camera before any update runs.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
    /// <summary>
    /// Moves whose x/y offset length is at or below this are skipped, so tiny corrections do not
    /// shift the camera.
    /// </summary>
    private const float _minMoveDistance = 0.01f;

    [SerializeField]
    private Transform _horizontalFollowTransform;

    [SerializeField]
    private AnimationCurve _cameraDistanceCurve;

    [Space(10)]
    [SerializeField]
    private Transform _targetTransform;

    [SerializeField]
    private Transform _floorTransform;

    [SerializeField]
    private Transform _leftLimitTransform;

    [SerializeField]
    private float _smoothFollowXPosTime = -1f;

    [SerializeField]
    private float _smoothFollowYPosTime = 0.5f;

    [SerializeField]
    [Header("Screen space positioning")]
    private float _targetViewportPosX = 0.25f;

    [SerializeField]
    private float _targetViewportPosY = 0.8f;

    private Camera _camera;
    private Quaternion _startRotation;
    /// <summary>
    /// Smoothed follow point; only its x and y are ever written.
    /// </summary>
    private Vector3 _targetPosition;
    /// <summary>
    /// SmoothDamp velocity state that must persist between steps, or the damping would restart
    /// every frame.
    /// </summary>
    private float _targetXvelocity;
    private float _targetYvelocity;

    public float MinDistance
    {
        get
        {
            // An empty curve has no keys, so indexing it throws.
            return _cameraDistanceCurve.keys[0].value;
        }
    }

    public float MaxDistance
    {
        get
        {
            return _cameraDistanceCurve.keys[_cameraDistanceCurve.keys.Length - 1].value;
        }
    }

    public Vector3 ExtremeScreenBorder
    {
        get
        {
            if (_camera != null)
            {
                // A viewport value of 1.1 lies 10% past the top-right corner, taken at the largest
                // curve distance, which gives a bound just beyond anything visible.
                Vector3 extremeBorder = _camera.ViewportToWorldPoint(new Vector3(1.1f, 1.1f, MaxDistance));
                // Converted into the camera's local space, so callers get an offset relative to
                // the camera.
                return transform.InverseTransformPoint(extremeBorder);
            }
            else
            {
                // Reached when this is called before Awake, or when the object has no Camera.
                throw new UnityException("Trying to get camera extremes without a valid camera!");
            }
        }
    }

    public Transform TargetTransform
    {
        get
        {
            return _targetTransform;
        }

        set
        {
            _targetTransform = value;
        }
    }

    public float SmoothFollowYPosTime
    {
        get
        {
            return _smoothFollowYPosTime;
        }

        set
        {
            _smoothFollowYPosTime = value;
        }
    }

    public float SmoothFollowXPosTime
    {
        get
        {
            return _smoothFollowXPosTime;
        }

        set
        {
            _smoothFollowXPosTime = value;
        }
    }


    void Awake()
    {
        _camera = GetComponent<Camera>();
    }


    // Use this for initialization
    void Start()
    {
        // Captured in Start, so GetDefaultRotation returns a default Quaternion if it is called
        // earlier.
        _startRotation = transform.localRotation;
    }

    void FixedUpdate()
    {
        // Runs in FixedUpdate, and the SmoothDamp calls use Time.fixedDeltaTime to match this step
        // rate.
        UpdateCameraPositions();
    }

    public void SetTargetInstant(Transform targetTransform)
    {
        // Copying the position first leaves SmoothDamp no gap to close, so the camera jumps
        // straight to the new target.
        _targetPosition = targetTransform.position;
        TargetTransform = targetTransform;
        UpdateCameraPositions();
    }

    public void SetCloseTargetSmoothly(Transform targetTransform)
    {
        // A viewport x between -1 and 2 means the target is within one screen width of the view;
        // for example, x = 2.5 is too far and the camera jumps instead of panning.
        var viewportPoint = _camera.WorldToViewportPoint(targetTransform.position);

        if (viewportPoint.x > 2 || viewportPoint.x < -1)
        {
            SetTargetInstant(targetTransform);
        }
        else
        {
            SetTargetSmoothly(targetTransform);
        }

    }

    public void SetTargetSmoothly(Transform targetTransform)
    {
        // _targetPosition is left unchanged, so the followed point glides from its old value
        // toward the new target over later steps.
        TargetTransform = targetTransform;
        UpdateCameraPositions();
    }

    public Quaternion GetDefaultRotation()
    {
        return _startRotation;
    }

    private void UpdateCameraPositions()
    {
        UpdateTargetPosition();

        // Distance is keyed on the smoothed height, so it changes gradually as the target climbs
        // or falls.
        float targetDistance = _cameraDistanceCurve.Evaluate(_targetPosition.y);
        // The camera sits at negative local z, so a larger distance moves it further back.
        transform.SetLocalPositionZ(-targetDistance);

        // Computed after the z change, so this is the world point seen at the chosen viewport spot
        // at the new distance.
        Vector3 curPosInWorld = _camera.ViewportToWorldPoint(new Vector3(_targetViewportPosX, _targetViewportPosY, targetDistance));
        // For example, with the point at (3, 1.5), the target at x = 5 and the floor at y = 0, the
        // offset is (2, -1.5) with length 2.5, so the camera shifts by that much.
        Vector3 positionDif = new Vector3(_targetPosition.x - curPosInWorld.x, _floorTransform.position.y - curPosInWorld.y);
        if (positionDif.magnitude > _minMoveDistance)
        {
            transform.Translate(positionDif, Space.World);

            if (_horizontalFollowTransform != null)
            {
                // The follower is pushed only once the camera has passed it, so it never moves
                // left.
                if (_horizontalFollowTransform.position.x < transform.position.x)
                {
                    _horizontalFollowTransform.SetPositionX(transform.position.x);
                }
            }
        }
    }

    private void UpdateTargetPosition()
    {
        // Unlimited maximum speed, so only the smoothing time limits how fast x catches up.
        if (_smoothFollowXPosTime > 0)
        {
            _targetPosition.x = Mathf.SmoothDamp(_targetPosition.x,
                _targetTransform.position.x,
                ref _targetXvelocity,
                _smoothFollowXPosTime,
                Mathf.Infinity,
                Time.fixedDeltaTime);
        }
        else
        {
            _targetPosition.x = _targetTransform.position.x;
        }
        // The clamp is applied after smoothing, so even mid-damp the followed x never goes left of
        // the limit.
        _targetPosition.x = Mathf.Max(_leftLimitTransform.position.x, _targetPosition.x);

        // y has no clamp here; vertical framing comes from the floor's y in UpdateCameraPositions.
        if (_smoothFollowYPosTime > 0)
        {
            _targetPosition.y = Mathf.SmoothDamp(_targetPosition.y,
                _targetTransform.position.y,
                ref _targetYvelocity,
                _smoothFollowYPosTime,
                Mathf.Infinity,
                Time.fixedDeltaTime);
        }
        else
        {
            _targetPosition.y = _targetTransform.position.y;
        }

    }
}
