// Stands in for the tweening plug-in (Go, GoTween, GoTweenChain, GoTweenConfig, eases, Transform extensions).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Only seven eases exist here, while GoKit's GoEaseType has many more.
/// </summary>
public enum GoEaseType
{
    Linear,
    QuadIn,
    CubicOut,
    ExpoIn,
    BackOut,
    BounceOut,
    Punch
}

/// <summary>
/// A plain static list ticked by PluginRunner, where GoKit's Go is a MonoBehaviour singleton that
/// ticks its own tweens.
/// </summary>
public static class Go
{
    private static readonly List<AbstractGoTween> s_tweens = new List<AbstractGoTween>();

    public static GoTween to(object target, float duration, GoTweenConfig config)
    {
        var tween = new GoTween(target, duration, config);
        tween.play();
        return tween;
    }

    public static void removeTween(AbstractGoTween tween)
    {
        if (tween == null)
        {
            return;
        }
        s_tweens.Remove(tween);
        tween.state = GoTweenState.Destroyed;
    }

    internal static void Add(AbstractGoTween tween)
    {
        PluginRunner.Ensure();
        if (!s_tweens.Contains(tween))
        {
            s_tweens.Add(tween);
        }
    }

    internal static void Remove(AbstractGoTween tween)
    {
        s_tweens.Remove(tween);
    }

    internal static void Tick(GoUpdateType updateType, float deltaTime)
    {
        foreach (var tween in s_tweens.ToArray())
        {
            if (tween.state == GoTweenState.Running && tween.updateType == updateType)
            {
                tween.Step(deltaTime);
            }
        }
    }

    internal static float Ease(GoEaseType ease, float t)
    {
        float u = t - 1f;
        switch (ease)
        {
            case GoEaseType.QuadIn: return t * t;
            case GoEaseType.CubicOut: return u * u * u + 1f;
            case GoEaseType.ExpoIn: return t <= 0f ? 0f : MathF.Pow(2f, 10f * u);
            case GoEaseType.BackOut: return u * u * (2.70158f * u + 1.70158f) + 1f;
            case GoEaseType.BounceOut:
                if (t < 1f / 2.75f) return 7.5625f * t * t;
                if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                t -= 2.625f / 2.75f;
                return 7.5625f * t * t + 0.984375f;
            // Out and back to the start, swinging less each time.
            case GoEaseType.Punch: return t <= 0f || t >= 1f ? 0f : MathF.Pow(2f, -10f * t) * MathF.Sin(t * 6f * MathF.PI);
            default: return t;
        }
    }
}

public abstract class AbstractGoTween
{
    public bool autoRemoveOnComplete = true;
    internal GoUpdateType updateType;
    internal bool inChain;
    private Action<AbstractGoTween> _onComplete;

    public GoTweenState state { get; internal set; } = GoTweenState.Paused;

    public void setOnCompleteHandler(Action<AbstractGoTween> onComplete)
    {
        _onComplete = onComplete;
    }

    public void play()
    {
        if (state == GoTweenState.Destroyed)
        {
            return;
        }
        state = GoTweenState.Running;
        if (!inChain)
        {
            Go.Add(this);
        }
    }

    public void pause()
    {
        if (state == GoTweenState.Running)
        {
            state = GoTweenState.Paused;
        }
    }

    public void destroy()
    {
        Go.removeTween(this);
    }

    public IEnumerator waitForCompletion()
    {
        while (state == GoTweenState.Running || state == GoTweenState.Paused)
        {
            yield return null;
        }
    }

    internal void Step(float deltaTime)
    {
        if (!Advance(deltaTime) || state != GoTweenState.Running)
        {
            return;
        }
        state = GoTweenState.Complete;
        if (autoRemoveOnComplete)
        {
            Go.Remove(this);
        }
        if (_onComplete != null)
        {
            _onComplete(this);
        }
    }

    // Moves the tween on by deltaTime; true once it has reached its end.
    internal abstract bool Advance(float deltaTime);
}

public class GoTween : AbstractGoTween
{
    public GoEaseType easeType;
    private readonly object _target;
    private readonly float _duration;
    private readonly GoTweenConfig.Prop[] _props;
    private PropertyInfo[] _infos;
    private object[] _from;
    private object[] _to;
    private float _elapsed;
    private int _frames;

    public GoTween(object target, float duration, GoTweenConfig config, Action<AbstractGoTween> onComplete = null)
    {
        _target = target;
        _duration = duration;
        _props = config.props.ToArray();
        easeType = config.easeType;
        updateType = config.updateType;
        setOnCompleteHandler(onComplete);
    }

    /// <summary>
    /// skipDelay is ignored because this config has no delay; GoKit's config offers setDelay, and
    /// restart uses the flag to decide whether that delay is waited again.
    /// </summary>
    public void restart(bool skipDelay = true)
    {
        _elapsed = 0f;
        play();
    }

    internal override bool Advance(float deltaTime)
    {
        // A destroyed target ends its tweens.
        if (_target is UnityEngine.Object unityObject && !unityObject)
        {
            destroy();
            return false;
        }
        if (_infos == null)
        {
            Begin();
        }
        _elapsed = Mathf.Min(_elapsed + deltaTime, _duration);
        float t = _duration > 0f ? _elapsed / _duration : 1f;
        float eased = Go.Ease(easeType, t);
        for (int i = 0; i < _props.Length; i++)
        {
            var prop = _props[i];
            if (prop.shakeFrames == 0)
            {
                _infos[i].SetValue(_target, Lerp(_from[i], _to[i], eased));
            }
            else if (t >= 1f || _frames % prop.shakeFrames == 0)
            {
                var amplitude = (Vector3)prop.value * (1f - t);
                var offset = new Vector3(UnityEngine.Random.Range(-amplitude.x, amplitude.x), UnityEngine.Random.Range(-amplitude.y, amplitude.y), UnityEngine.Random.Range(-amplitude.z, amplitude.z));
                _infos[i].SetValue(_target, (Vector3)_from[i] + offset);
            }
        }
        _frames++;
        return _elapsed >= _duration;
    }

    // Reads the start values when the tween first runs: "to" goes from the current value, "from" comes back to it.
    private void Begin()
    {
        _infos = new PropertyInfo[_props.Length];
        _from = new object[_props.Length];
        _to = new object[_props.Length];
        for (int i = 0; i < _props.Length; i++)
        {
            var prop = _props[i];
            _infos[i] = _target.GetType().GetProperty(prop.name);
            var current = _infos[i].GetValue(_target, null);
            var other = prop.relative ? Add(current, prop.value) : prop.value;
            _from[i] = prop.from ? other : current;
            _to[i] = prop.from ? current : other;
        }
    }

    private static object Add(object a, object b)
    {
        return a is float f ? f + (float)b : (object)((Vector3)a + (Vector3)b);
    }

    private static object Lerp(object a, object b, float t)
    {
        return a is float f ? f + ((float)b - f) * t : (object)((Vector3)a + ((Vector3)b - (Vector3)a) * t);
    }
}

public class GoTweenChain : AbstractGoTween
{
    private readonly List<AbstractGoTween> _tweens = new List<AbstractGoTween>();
    private int _index;

    // The appended tween leaves the running tweens and runs only as the chain's part, after those before it.
    public GoTweenChain append(AbstractGoTween tween)
    {
        Go.Remove(tween);
        tween.inChain = true;
        tween.state = GoTweenState.Paused;
        _tweens.Add(tween);
        return this;
    }

    internal override bool Advance(float deltaTime)
    {
        if (_index < _tweens.Count)
        {
            var tween = _tweens[_index];
            if (tween.state != GoTweenState.Destroyed)
            {
                tween.state = GoTweenState.Running;
                tween.Step(deltaTime);
            }
            if (tween.state != GoTweenState.Running)
            {
                _index++;
            }
        }
        return _index >= _tweens.Count;
    }
}

public class GoTweenConfig
{
    // A tweened property; shakeFrames > 0 makes it a shake that moves every shakeFrames-th frame.
    internal class Prop
    {
        public string name;
        public object value;
        public bool relative;
        public bool from;
        public int shakeFrames;
    }

    internal readonly List<Prop> props = new List<Prop>();
    internal GoEaseType easeType;
    internal GoUpdateType updateType;

    // The property is found by its name on the target.
    public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false)
    {
        return Add(propertyName, endValue, isRelative, false);
    }

    public GoTweenConfig shake(Vector3 shakeMagnitude, GoShakeType shakeType, int frameMod, bool useLocalProperties)
    {
        var names = useLocalProperties ? new[] { "localPosition", "localScale", "localEulerAngles" } : new[] { "position", "localScale", "eulerAngles" };
        for (int i = 0; i < names.Length; i++)
        {
            if (((int)shakeType & (1 << i)) != 0)
            {
                props.Add(new Prop { name = names[i], value = shakeMagnitude, shakeFrames = Mathf.Max(1, frameMod) });
            }
        }
        return this;
    }

    public GoTweenConfig setEaseType(GoEaseType easeType)
    {
        this.easeType = easeType;
        return this;
    }

    public GoTweenConfig setUpdateType(GoUpdateType updateType)
    {
        this.updateType = updateType;
        return this;
    }

    internal GoTweenConfig Add(string name, object value, bool relative, bool from)
    {
        props.Add(new Prop { name = name, value = value, relative = relative, from = from });
        return this;
    }
}

public static class GoTransformExtensions
{
    public static GoTween positionTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false)
    {
        return Go.to(self, duration, new GoTweenConfig().Add("position", endValue, isRelative, false));
    }

    public static GoTween localPositionFrom(this Transform self, float duration, Vector3 startValue, bool isRelative)
    {
        return Go.to(self, duration, new GoTweenConfig().Add("localPosition", startValue, isRelative, true));
    }

    public static GoTween scaleTo(this Transform self, float duration, Vector3 endValue, bool isRelative)
    {
        return Go.to(self, duration, new GoTweenConfig().Add("localScale", endValue, isRelative, false));
    }

    public static GoTween localEulerAnglesTo(this Transform self, float duration, Vector3 endValue, bool isRelative)
    {
        return Go.to(self, duration, new GoTweenConfig().Add("localEulerAngles", endValue, isRelative, false));
    }
}
