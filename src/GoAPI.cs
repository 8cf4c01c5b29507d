/*
 * Declares GoKit tween option enumerations: shake targets, tween states, update timing, looping,
 * look-at, smoothing, spline shape, duplicate-property handling and log level.
 */
using System;

/// <summary>
/// These are flag values, so they combine: Position | Eulers is 5.
/// </summary>
[Flags]
public enum GoShakeType
{
	Position = 1,
	Scale = 2,
	Eulers = 4
}

public enum GoTweenState
{
	Running,
	Paused,
	Complete,
	Destroyed
}

public enum GoUpdateType
{
	Update,
	LateUpdate,
	FixedUpdate,
	TimeScaleIndependentUpdate
}

public enum GoLoopType
{
	RestartFromBeginning,
	PingPong
}

public enum GoLookAtType
{
	None,
	NextPathNode,
	TargetTransform
}

public enum GoSmoothingType
{
	Lerp,
	Slerp
}

public enum GoSplineType
{
	StraightLine,
	QuadraticBezier,
	CubicBezier,
	CatmullRom
}

public enum GoDuplicatePropertyRuleType
{
	None,
	RemoveRunningProperty,
	DontAddCurrentProperty
}

public enum GoLogLevel
{
	None,
	Info,
	Warn,
	Error
}
