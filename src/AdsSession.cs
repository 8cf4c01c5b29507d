/*
 * Counts launches and landings for one session stamped with its creation time, raising an event
 * whenever either count is set.
 */
using System;

public class AdsSession
{
    public event Action<int> LaunchesChanged;
    public event Action<int> LandingsChanged;

    private int _launches;
    private int _landings;

    public AdsSession()
    {
        StartTime = DateTime.Now;
    }

    public DateTime StartTime { get; private set; }

    public int Launches
    {
        get { return _launches; }
        set
        {
            // Handlers receive the new value before the field is stored, so reading Launches
            // inside one still gives the old count.
            if (LaunchesChanged != null) LaunchesChanged(value);
            _launches = value;
        }
    }

    public int Landings
    {
        get { return _landings; }
        set
        {
            if (LandingsChanged != null) LandingsChanged(value);
            _landings = value;
        }
    }
}
