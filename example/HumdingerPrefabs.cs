// The humdinger prefabs, one of each kind, registered under their resource names: the kind's script
// with its energy, a model with the animator (Activate, Deactivate, WorkshopPreview) and renderer.
using UnityEngine;

public static class HumdingerPrefabs
{
    /// <summary>
    /// The shared activation log, set at the start of Create before any Make call reads it; Make
    /// gives it to every humdinger as its activation action.
    /// </summary>
    private static BaseAction _activation;

    public static void Create()
    {
        _activation = Log(Statistic.HumdingerActivations);
        var fx = B.Go("Flame");
        B.Mesh(fx, 0.5f, 0.5f, 1f);
        // Thrust, jet engine, rocket and space station thruster pass this compound as their own
        // activation action after Make's default: the same activation log plus a Flame spawn
        // parented to the source, pool size 2.
        var flame = B.Asset<CompoundAction>("ThrusterActivation", "_actions", new[] { _activation,
            B.Asset<SpawnAction>("Flame", "_fx", Host.Prefab(fx), "_parent", SpawnActionParent.Source, "_poolSize", 2) });
        var explosion = B.Asset<SfxAction>("Explosion", "_audioClip", B.Clip("Explosion"));
        // One ThrustTime log shared by the four thrust-like kinds.
        var thrustTime = Log(Statistic.ThrustTime);
        foreach (var p in Assets.Humdingers)
        {
            // The kind is the text after the first '/', e.g. X/Thrust gives Thrust; with no '/',
            // IndexOf returns -1 and the whole name is used.
            var kind = p.PrefabName.Substring(p.PrefabName.IndexOf('/') + 1);
            GameObject go;
            // Any kind not listed falls to FirstLaunchHumdinger, with a full bar per press and no
            // recharge block.
            switch (kind)
            {
                case "Thrust":
                    go = Make<ThrustHumdinger>(kind, 0.1f, true, "_activationAction", flame, "_statsAction", thrustTime,
                        "_thrustForce", new Vector3(40f, 0f, 0f), "_energyUsePerSecond", 0.4f);
                    break;
                case "Glide":
                    go = Make<GlideHumdinger>(kind, 0.1f, true, "_statsAction", Log(Statistic.GlideTime), "_energyUsePerSecond", 0.25f,
                        "_angleBoost", B.Curve(-90f, 0.02f, 0f, 0f), "_lift", B.Curve(0f, 0f, 60f, 0.32f), "_angleLiftScale", B.Curve(-60f, 1f, 0f, 1f, 45f, 0f));
                    break;
                case "Dive":
                    // Dive uses the whole bar per press, Bounce a third of it, the powered kinds
                    // 0.1 plus their energy per second.
                    go = Make<DiveHumdinger>(kind, 1f, false, "_successfulDiveAction", Log(Statistic.SuccessfulDivesAnchor),
                        "_response", new BounceResponse { Bounce = 0f, Friction = 1f }, "_impulse", new Vector3(0f, -40f, 0f));
                    break;
                case "Bounce":
                    go = Make<BounceHumdinger>(kind, 0.33f, false, "_perfectBounceAction", Log(Statistic.SuccessfulBounces), "_airBounceAction", Log(Statistic.AirBounces),
                        "_bounceResponse", new BounceResponse { Bounce = 1f, Friction = 1f }, "_impulse", new Vector3(0f, 25f, 0f),
                        "_bonusBounceResponse", new BounceResponse { Bounce = 1.2f, Friction = 1f }, "_bonusImpulse", new Vector3(5f, 35f, 0f));
                    break;
                case "JetEngine":
                    go = Make<JetEngineHumdinger>(kind, 0.1f, true, "_activationAction", flame, "_statsAction", thrustTime, "_crashAction", explosion, "_jetForce", new Vector3(20f, 60f, 0f),
                        "_heightLiftForceFactor", B.Curve(30f, 1f, 45f, 0f), "_energyUsePerSecond", 0.3f);
                    break;
                case "ChineseRocket":
                    go = Make<ChineseRocketHumdinger>(kind, 0.1f, true, "_activationAction", flame, "_statsAction", thrustTime, "_explodeAction", explosion, "_energyUsePerSecond", 0.3f);
                    break;
                case "SpaceStationThruster":
                    go = Make<SpaceStationThrusterHumdinger>(kind, 0.1f, true, "_activationAction", flame, "_statsAction", thrustTime, "_activationForce", new Vector3(0f, 10f, 0f),
                        "_gravityEffectCurve", B.Curve(0f, 0.5f, 40f, 0f, 80f, -0.3f), "_energyUsePerSecond", 0.25f);
                    break;
                default:
                    go = Make<FirstLaunchHumdinger>(kind, 1f, false);
                    break;
            }
            // Registered under the full prefab name, not the kind.
            Host.RegisterResource(p.PrefabName, go);
        }
    }

    private static LogAction Log(Statistic statistic)
    {
        return B.Asset<LogAction>("Log" + statistic, "_gameStats", Assets.GameStats, "_statistic", statistic);
    }

    /// <summary>A humdinger of kind T: minUse of the bar a press, the bar refilled in 3 s (held back while active if blocks).</summary>
    private static GameObject Make<T>(string kind, float minUse, bool blocks, params object[] fields) where T : BaseHumdinger
    {
        var go = B.Go(kind);
        // Recharge takes 3 s with a flat (0, 1), (1, 1) curve.
        go.Add<HumdingerEnergy>("_rechargeTime", 3f, "_rechargeCurve", B.Curve(0f, 1f, 1f, 1f), "_activeHumdingerBlocksRecharge", blocks);
        // T first gets the shared activation action and minimum use, then the kind's own fields.
        Host.Set(go.Add<T>("_activationAction", _activation, "_minEnergyUsage", minUse), fields);
        var model = B.Go("Model", go.transform);
        model.Add<Animator>();
        B.Mesh(model, 1f, 1f, 1f);
        return go;
    }
}
