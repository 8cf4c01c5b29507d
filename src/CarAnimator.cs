/*
 * Drives the loaded car model's Animator. Once the resource loader reports a car, it takes that
 * model's Animator and starts forwarding normalized health changes as the Health float. Crash and
 * reset triggers are passed through only when an Animator exists. Parameter hashes are computed
 * once per instance.
 */
using UnityEngine;

[RequireComponent(typeof(CarHealth))]
public class CarAnimator : MonoBehaviour
{
	[SerializeField]
	private CarResourceLoader _carResourceLoader;

    private Animator _carAnimator;
    private CarHealth _carHealth;
    private readonly int _healthFloat = Animator.StringToHash("Health");
    private readonly int _crashedTrigger = Animator.StringToHash("Crashed");
    private readonly int _resetTrigger = Animator.StringToHash("Reset");

    private void Awake()
    {
        _carHealth = GetComponent<CarHealth>();
    }

    // Use this for initialization
    void Start()
    {
	    _carResourceLoader.CarLoaded += OnCarLoaded;
    }

	private void OnDestroy()
	{
		_carResourceLoader.CarLoaded -= OnCarLoaded;
		// Removing a handler that was never added does nothing in C#, so this is harmless if no
		// car with an Animator ever loaded.
		_carHealth.HealthChanged -= OnCarHealthChanged;
	}

    public void TriggerCrashed()
    {
        SetTrigger(_crashedTrigger);
    }

    public void TriggerReset()
    {
        SetTrigger(_resetTrigger);
    }

    private void SetTrigger(int trigger)
    {
        // Triggers sent before a car loads, or to a model without an Animator, are dropped.
        if (_carAnimator == null)
        {
            return;
        }
        _carAnimator.SetTrigger(trigger);
    }

    private void OnCarLoaded(Transform carTransform)
    {
        _carAnimator = carTransform.GetComponent<Animator>();
		// Health is subscribed only when an Animator exists, which lets OnCarHealthChanged use it
		// without a null check.
		if (_carAnimator != null)
		{
			_carHealth.HealthChanged += OnCarHealthChanged;
		}
    }

	private void OnCarHealthChanged(float normalizedHealth)
	{
		_carAnimator.SetFloat(_healthFloat, normalizedHealth);
	}
}
