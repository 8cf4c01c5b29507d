/*
 * Keeps integer counters in a grid indexed by statistic and timeframe. Each entry also remembers
 * the highest value it has held. LogEvent adds to one statistic in every timeframe and notifies
 * listeners, while Reset zeroes one timeframe but keeps each Max.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public struct StatEntry
{
    public int Max;
    private int _value;

    public int Value
    {
        get
        {
            return _value;
        }
        set
        {
            // Max only rises, so resetting to zero keeps the best value reached.
            Max = Mathf.Max(value, Max);
            _value = value;
        }
    }

    public override string ToString()
    {
        return string.Format("{0} (Max:{1})", _value, Max);
    }
}
public class GameStats : ScriptableObject, IArchivable
{
    public delegate void StatLoggedHandler(Statistic statistic, int value);
    public event StatLoggedHandler OnStatLogged;

    private readonly StatEntry[,] _statistics;
    
    public GameStats()
    {
        // Entries are indexed by casting enum values to int, so both enums must run from zero
        // without gaps.
        int statisticCount = Enum.GetNames(typeof (Statistic)).Length;
        int timeFrameCount = Enum.GetNames(typeof (Timeframe)).Length;
        _statistics = new StatEntry[statisticCount, timeFrameCount];
    }

    public int GetStatistic(Statistic statistic, Timeframe timeframe)
    {
        return _statistics[(int)statistic, (int)timeframe].Value;
    }

    public StatEntry GetStatisticEntry(Statistic statistic, Timeframe timeframe)
    {
        return _statistics[(int)statistic, (int)timeframe];
    }

    public void Reset(Timeframe timeframe)
    {
        foreach (Statistic statistic in Enum.GetValues(typeof(Statistic)))
        {
            _statistics[(int) statistic, (int) timeframe].Value = 0;
        }
    }

    public void LogEvent(Statistic statistic, int value = 1)
    {
        foreach (Timeframe timeframe in Enum.GetValues(typeof(Timeframe)))
        {
            // One call advances the same statistic in every timeframe, for example both InLaunch
            // and InChallenge.
            _statistics[(int)statistic, (int)timeframe].Value += value;
        }
        if(OnStatLogged != null) {
            OnStatLogged(statistic, value);
        }
    }
    
    public void Archive(Archive archive)
    {
        foreach (Statistic statistic in Enum.GetValues(typeof(Statistic)))
        {
            foreach (Timeframe timeframe in Enum.GetValues(typeof(Timeframe)))
            {
                // A property cannot be passed by ref, so Value goes through a local copy. Writing
                // it back through the setter also raises Max when needed, before Max itself is
                // passed.
                int stat = _statistics[(int)statistic, (int)timeframe].Value;
                archive.Add(ref stat);
                _statistics[(int)statistic, (int)timeframe].Value = stat;
                archive.Add(ref _statistics[(int)statistic, (int)timeframe].Max);
            }
        }
    }
}
