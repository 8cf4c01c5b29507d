/*
 * Asset holding one ad placement's ids for each service. GetId returns the plain id for
 * Chartboost, Flurry and Unknown, and the Fuse id for FusePowered. It throws for any other
 * AdService value, such as an out-of-range integer cast to the enum.
 */
using System;
using UnityEngine;

public class ZoneId : ScriptableObject
{
    [SerializeField] private string _plainId;
    [SerializeField] private string _fuseIosId;
    [SerializeField] private string _fuseAndroidId;

    public string GetId(AdService service)
    {
        switch (service)
        {
            case AdService.ChartBoost:
                return _plainId;
            case AdService.FusePowered:
                return FuseAdId();
            case AdService.Unknown:
                return _plainId;
            case AdService.Flurry:
                return _plainId;
            default:
                throw new ArgumentOutOfRangeException("service");
        }
    }

    private string FuseAdId()
    {
        return _fuseAndroidId;
    }
}
