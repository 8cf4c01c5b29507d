/*
 * Holds an energy level from 0 to 1 that refills each frame along a curve and can be spent in
 * fixed amounts. Refilling can pause while the humdinger on the same object is active.
 */
using UnityEngine;

public class HumdingerEnergy : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Time needed to fill an empty bar completely")]
    private float _rechargeTime = 1f;

    [SerializeField]
    private UnityEngine.AnimationCurve _rechargeCurve;

    [SerializeField]
    private float _startEnergy = 1f;

    [SerializeField]
    private bool _activeHumdingerBlocksRecharge;

    public float Energy { get; private set; }
    public float LowEnergyLimit { get; set; }
    public bool HasLowEnery { get { return Energy < LowEnergyLimit; } }

    private float _rechargeSpeed;
    private BaseHumdinger _humdinger;

    private void Awake() {
        _rechargeSpeed = 1f / _rechargeTime;
    }

    private void OnEnable()
    {
        _humdinger = GetComponent<BaseHumdinger>();
        Recharge();
    }

    private void OnDisable()
    {
        Recharge();
    }

    private void Update()
    {
        bool canRecharge = !_activeHumdingerBlocksRecharge || !_humdinger.IsActivated;
        if (Energy < 1 && canRecharge)
        {
            // With a 2 s recharge time the speed is 0.5, so a curve value of 1 refills from empty
            // in 2 s.
            Energy += _rechargeCurve.Evaluate(Energy) * _rechargeSpeed * Time.deltaTime;
            Energy = Mathf.Clamp01(Energy);
        }
    }

    public bool IsAvailable(float amount)
    {
        return Energy >= amount;
    }

    public void Use(float amount)
    {
        if (IsAvailable(amount))
        {
            Energy -= amount;
        }
    }

    /// <summary>
    /// Only raises energy: with a start energy of 1, 0.3 becomes 1, while 0.8 with factor 0.5 stays
    /// 0.8.
    /// </summary>
    public void Recharge(float factor = 1f) {
        Energy = Mathf.Max(Energy, _startEnergy * factor);
    }
}
