/*
 * Describes one car as a ScriptableObject asset: prefab and display text, coin and gem costs,
 * purchase state, gravity factor, and four performance stats, each with a current and a maximum
 * level. Archive reads or writes the mutable fields in a fixed order. When reading, it compares
 * the loaded stats with a copy of the asset taken beforehand. It restores the asset's stat levels
 * where a priced car looks wrongly unlocked or an unpurchased one has changed stats. The extension
 * method maps a weight to a multiplier.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class CarPerformance
{
    [Range(0, 10)]
    public int Current;

    [Range(0, 10)]
    public int Maximum;
}

public static class ZalneRenEnumEx
{
    public static float ToFloat(this CarWeight weight)
    {
        switch (weight)
        {
            case CarWeight.Light:
                return 0.9f;
            case CarWeight.Medium:
                return 1f;
            case CarWeight.Heavy:
                return 1.1f;
            default:
                // Any weight outside the three listed cases throws.
                throw new ArgumentOutOfRangeException("weight");
        }
    }
}

public class CarProperties : ScriptableObject, IArchivable
{
    #region Inspector

    [ResourceSelect("Cars/", "*.prefab")]
    public string PrefabName;

    public string Name;
    public string Description;

    public int CoinCost;             
    public int GemCost;              
    public bool IsPurchased;

    [Range(0, 40)]
    public int PerformancePoints;

    [Range(0, 5)]
    public float GravityFactor = 1f;

    public CarCoolFactor CoolFactor;     
    public CarWeight Weight;

    public CarPerformance Suspension;
    public CarPerformance Tires;
    public CarPerformance Acceleration;
    public CarPerformance Chassis;
    #endregion
    public static event Action<CarProperties> InvalidatedCarPurchase; 

    public int CurrentPerformance
    {
        // Includes PerformancePoints, which MaximumPerformance leaves out.
        get { return PerformancePoints + Suspension.Current + Chassis.Current + Tires.Current + Acceleration.Current; }

    }

    public int MaximumPerformance
    {
        get { return Suspension.Maximum + Chassis.Maximum + Tires.Maximum + Acceleration.Maximum; }
    }

    public CarPerformance Get(Performance performance)
    {
        switch (performance)
        {
            case Performance.Suspension:
                return Suspension;
            case Performance.Tires:
                return Tires;
            case Performance.Acceleration:
                return Acceleration;
            case Performance.Chassis:
                return Chassis;
            default:
                // Any other value yields null.
                return null;
        }
    }

    public void Archive(Archive archive)
    {
        // Copied before any field is read from the archive, so the copy keeps the asset's values
        // for the repairs below.
        var originalProps = Instantiate(this) as CarProperties;
        // The order of these calls is the stored layout, and both reading and writing depend on
        // it. Adding or reordering fields changes the format.
        archive.Add(ref IsPurchased);
        archive.Add(ref PerformancePoints);

        // Routed through an int local because the archive takes the enum's underlying value by
        // reference.
        int coolFactor = (int)CoolFactor;
        archive.Add(ref coolFactor);
        CoolFactor = (CarCoolFactor)coolFactor;

        archive.Add(ref Suspension.Current);
        archive.Add(ref Chassis.Current);
        archive.Add(ref Tires.Current);
        archive.Add(ref Acceleration.Current);

        FixNewVehiclePurchased(archive, originalProps);
        FixDefaultStatsForUnpurchased(archive, originalProps);
    }

    void FixNewVehiclePurchased(Archive archive, CarProperties old)
    {
        const string whiteVanName = "[whitevanname]";
        const string tankName = "[tankname]";
        const string sportsTruckName = "[sportstruckname]";

         var vehicleNamesWithNewChassis = new[] { whiteVanName, tankName, sportsTruckName };
        // Applies only when loading one of the listed vehicle names that costs coins or gems. If
        // its loaded stats are all zero, the purchase is treated as invalid: listeners are told,
        // the car is marked unpurchased and its stat levels go back to the asset's values.
        if (archive.IsReading && vehicleNamesWithNewChassis.Contains(Name))
        {
            if (GemCost > 0 || CoinCost > 0)
            {
                if (Acceleration.Current == 0 && Suspension.Current == 0 && Chassis.Current == 0 && Tires.Current == 0)
                {
                    Debug.Log(string.Format("<b>Reverting incorrectly unlocked Car {0}</b>", Name));

                    if (InvalidatedCarPurchase != null) InvalidatedCarPurchase(this);

                    IsPurchased = false;
                    Acceleration.Current = old.Acceleration.Current;
                    Suspension.Current = old.Suspension.Current;
                    Chassis.Current = old.Chassis.Current;
                    Tires.Current = old.Tires.Current;
                }

            }
        }
    }

    void FixDefaultStatsForUnpurchased(Archive archive, CarProperties old)
    {
        if (archive.IsReading && !IsPurchased)
        {
            if (GemCost > 0 || CoinCost > 0)
            {
                // The totals include PerformancePoints, which is loaded but not restored. For
                // example, an asset total of 12 against a loaded total of 14 puts the four stat
                // levels back to the asset's values.
                int performaceDiff = CurrentPerformance - old.CurrentPerformance;

                if (performaceDiff != 0)
                {
                    Acceleration.Current = old.Acceleration.Current;
                    Suspension.Current = old.Suspension.Current;
                    Chassis.Current = old.Chassis.Current;
                    Tires.Current = old.Tires.Current;
                }
            }
        }
    }

    public override string ToString()
    {
        // Placeholder 11 puts the purchase flag, "+" or "-", before the name.
        return string.Format("{11}{0} [{1}c {2}g] Chassis: {3}({4}) Suspension: {5}({6}) Acceleration: {7}({8}) Tires: {9}({10})", Name, CoinCost,
            GemCost, Chassis.Current, Chassis.Maximum, Suspension.Current, Suspension.Maximum, Acceleration.Current,
            Acceleration.Maximum, Tires.Current, Tires.Maximum, IsPurchased ? "+" : "-");
    }
}
