/*
 * Rotates the car's model transform each fixed step according to a spin mode. It does nothing when
 * locked, spins at a constant angular speed in degrees per second when free, and otherwise faces
 * the car's direction of travel from CarPhysics. SetSpinMode switches at once, while
 * TransitionToSpinMode blends from the current rotation over about an eighth of a second. Setting
 * a spin speed always switches to free mode, and enabling or resetting returns to heading
 * alignment.
 */
using UnityEngine;

[RequireComponent(typeof(CarPhysics))]
/// <summary>
/// Spins a car's model
/// </summary>
public class CarSpin : MonoBehaviour
{
    [SerializeField] private Transform _spinTransform;

    private Vector3 _spinSpeed;
 
    private Quaternion _unspinStartRotation;
    private Quaternion _baseRotation;
    private CarPhysics _carPhysics;
      

    private CarSpinMode _spinMode = CarSpinMode.Free;

    private float _unspinTime = 1;




    private void Awake()
    {
        _carPhysics = GetComponent<CarPhysics>();
        // Captured once so that Reset can restore the model's starting local rotation.
        _baseRotation = _spinTransform.localRotation;
    }

    private void OnEnable()
    {
        SetSpinMode(CarSpinMode.AlignToHeading);
    }
	
	void Start ()
    {
        Reset();
    }

	void FixedUpdate ()
    {
        switch (_spinMode)
        {
            case CarSpinMode.Locked:
                break;
            case CarSpinMode.Free:
                FreeSpinUpdate();
                break;
            case CarSpinMode.AlignToHeading:
                AlignToHeadingUpdate();
                break;
            case CarSpinMode.CrashLand:
                CrashLandUpdate();
                break;
        }
    }

    public void Reset()
    {
        SetSpinMode(CarSpinMode.AlignToHeading);
        _spinTransform.localRotation = _baseRotation;
    }

    public void SetSpinSpeed(Vector3 spin)
    {
        SetSpinSpeed(spin.x, spin.y, spin.z);
    }

    public void SetSpinSpeed(float x = 0f, float y = 0f, float z = 0f)
    {
        SetSpinMode(CarSpinMode.Free);
        _spinSpeed.x = x;
        _spinSpeed.y = y;
        _spinSpeed.z = z;
    }

    public void SetRandomSpinSpeed(float scale)
    {
        var v = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0);
        // Each of x and y falls between -50 and 50 times the scale, and z is zero.
        SetSpinSpeed(v * scale * 50);
    }

    
    public void TransitionToLandingSpinMode()
    {
        TransitionToSpinMode(CarSpinMode.CrashLand);
    }

    public void TransitionToSpinMode(CarSpinMode spinMode)
    {
        SetSpinMode(spinMode);
        // Done after SetSpinMode, which sets _unspinTime to 1. Zeroing it afterwards is what
        // starts the blend.
        _unspinStartRotation = _spinTransform.rotation;
        _unspinTime = 0;
    }

    public void SetSpinMode(CarSpinMode spinMode)
    {
        _spinMode = spinMode;
        _spinSpeed = Vector3.zero;
        _unspinTime = 1;
    }

    public void StopSpinImmediate()
    {
        SetSpinMode(CarSpinMode.AlignToHeading);
    }
    
    #region spin modes

    private void FreeSpinUpdate()
    {
        Vector3 rot = _spinSpeed * Time.deltaTime;
        _spinTransform.Rotate(rot, Space.World);
    }

    private void AlignToHeadingUpdate()
    {

        var targetRot = Quaternion.LookRotation(_carPhysics.Heading, Vector3.up);
        SmoothRotateTo(targetRot);
    }
	
    private void CrashLandUpdate()
    {
        var targetRot = Quaternion.LookRotation(_carPhysics.Heading, Vector3.up);
        // Keeps the model's current local yaw while pitch and roll follow the heading.
        targetRot = Quaternion.Euler(targetRot.eulerAngles.x, _spinTransform.localEulerAngles.y, targetRot.eulerAngles.z);
        SmoothRotateTo(targetRot);
    }

    #endregion

    private void SmoothRotateTo(Quaternion rotation)
    {
        Quaternion final;

        if (_unspinTime < 1)
        {
            // At 8 per second the blend ends after 0.125 s. With 0.02 s steps, t runs 0.16, 0.32
            // and so on, and Slerp clamps the final 1.12 to 1.
            _unspinTime += Time.deltaTime*8;
            final = Quaternion.Slerp(_unspinStartRotation, rotation, _unspinTime);
        }
        else final = rotation;
        
        _spinTransform.rotation = final;
    }
}
