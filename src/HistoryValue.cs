/*
 * Keeps the previous value on every set. HasChanged compares the previous and current values with
 * Equals, so setting the same value again makes HasChanged false. The implicit conversion lets it
 * be read as a plain T.
 */
using System;

public class HistoryValue<T>
{
    T _value;
    T _lastValue;

    public HistoryValue(T initial)
    {
        _value = initial;
        _lastValue = initial;
    }

    public T Value
    {
        get { return _value; }
        set
        {
            _lastValue = _value;
            _value = value;
        }
    }

    public T LastValue
    {
        get { return _lastValue; }
    }

    public bool HasChanged
    {
        get { return !_lastValue.Equals(_value); }
    }

    public static implicit operator T (HistoryValue<T> value)
    {
        return value.Value;
    }
}
