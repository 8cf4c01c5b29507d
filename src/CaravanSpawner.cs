/*
 * Decides, for a spawn tick at a given distance, whether to place a pooled caravan. The chance is
 * the product of two AnimationCurves, sampled at the distance plus this spawner's offset, and it
 * is compared with a value drawn from _xxHash keyed on the truncated distance. Each Reset from the
 * manager rebuilds _xxHash from SpawnSeed, recycles all caravans and recomputes the offset, so
 * Spawn depends on a reset having run first. Placement jitter uses UnityEngine.Random instead.
 */
using System;
using UnityEngine;

public class CaravanSpawner : MonoBehaviour
{
    [SerializeField] private CaravanSpawnManager _spawnManager = null;

    [SerializeField] private AnimationCurve _baseProbability;
    [SerializeField] private AnimationCurve _periodicProbability;

	[SerializeField] private CaravanController _caravan;
    [SerializeField] private Vector2 _positionVariation;
    [SerializeField] private float _rotationVariation = 5.0f;

    [SerializeField] [Range(0, 100)] private int _spawnPriority = 50;  // Lower number means higher priority!

    private float _spawnOffset;

	private XXHash _xxHash;

    public int SpawnPriority
    {
        get { return _spawnPriority; }
    }

    // Use this for initialization
    void Start()
    {
        ObjectPoolExtensions.CreatePool(_caravan, 10);

        if (_spawnManager != null)
        {
            _spawnManager.Reset += SpawnManagerOnReset;
        }
        else
        {
            // The manager is required, because without it this spawner is never reset.
            throw new NullReferenceException("_spawnManager is null");
        }
    }

    public bool Spawn(float travelledDistance)
    {
		var calcChance = GetCalculatedChance(travelledDistance + _spawnOffset);
		var rand = _xxHash.Range(0, 1f, (int)travelledDistance);

		// A chance of zero never spawns, even when the draw is zero. Returning true tells the
		// manager to stop trying this group.
		if (calcChance > 0f && rand <= calcChance)
		{
            var spawnPos = transform.position;
		    spawnPos.x = travelledDistance;
            spawnPos.x += _spawnOffset;
            spawnPos.x += UnityEngine.Random.Range(-_positionVariation.x, _positionVariation.x);
            spawnPos.y += UnityEngine.Random.Range(-_positionVariation.y, _positionVariation.y);
            var rotation = Quaternion.Euler(0f, UnityEngine.Random.Range(-_rotationVariation, _rotationVariation), 0f);
		    var newSpawn = _caravan.Spawn(_spawnManager.SpanwRoot, spawnPos, rotation);
            newSpawn.Spawned(_spawnManager);
            return true;
		}

        return false;
    }

    public void RemoveAllSpawns()
    {
        _caravan.RecycleAll();
    }

    private void SpawnManagerOnReset()
    {
        _xxHash = new XXHash(_spawnManager.SpawnSeed);
        RemoveAllSpawns();
        // The offset is this spawner's x in the manager's local space, so each spawner samples the
        // curves at its own place.
        _spawnOffset = _spawnManager.transform.InverseTransformPoint(transform.position).x;
    }

    private float GetCalculatedChance(float travelledDistance)
    {
        return _baseProbability.Evaluate(travelledDistance) * _periodicProbability.Evaluate(travelledDistance);
    }
}
