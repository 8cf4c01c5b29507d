using UnityEngine;
using System.Collections;
using System.Diagnostics;

public class PositionTracer : MonoBehaviour
{
	#region Fields
	[SerializeField] private float _traceVisibilityDuration = float.PositiveInfinity;
	[SerializeField] private float _maxSpeed = 100f;
	[SerializeField] private Color _color = Color.white;
	[SerializeField] private Gradient _speedGradient;
	
	[SerializeField] private Speedometer _speedometer;
	
	[SerializeField] private Color[] _carColors;

	[SerializeField] private GameState _gameState;
	
	private HistoryValue<Vector3> position;
	
	#endregion
	#region Methods
	
	void Start()
	{
		#if UNITY_EDITOR

		StartTracing();

		#endif
	}
	
	[Conditional("UNITY_EDITOR")]
	void StartTracing()
	{
		position = new HistoryValue<Vector3>(transform.position);
		StartCoroutine(TracePositionRoutine());
	}

	IEnumerator TracePositionRoutine()
	{
		yield return null;
	}
	#endregion
}
