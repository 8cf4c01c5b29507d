/*
 * Turns positive x movement of this object into spawn ticks, one for every _distanceBetweendSpawns
 * units travelled, and on each tick asks every group of child CaravanSpawners to spawn. Spawners
 * are grouped by their parent transform and sorted so the lowest SpawnPriority is tried first.
 * Within a group, the first spawner that succeeds ends that group's turn. OnReset moves the object
 * back to its start, derives a new SpawnSeed and raises Reset, which spawners use to reseed and
 * clear their caravans.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class CaravanSpawnManager : MonoBehaviour
{
    [SerializeField] private float _distanceBetweendSpawns = 2f;
    [SerializeField] private Transform _leftLimit;
    [SerializeField] private Transform _rightLimit;
    [SerializeField] private Transform _mostFrontSpawner;

    private Dictionary<int, List<CaravanSpawner>> _caravanSpawnerGroups = new Dictionary<int, List<CaravanSpawner>>();
    private float _lastXPos;
    private float _distanceTravelled;
    private Vector3 _startPos;
    private GameObject _spawnRoot;
    private DateTime _sessionBegin;
    private int _baseSeed;

    public event Action Reset;

    /// <summary>
    /// Valid only after Start has created the spawn root object.
    /// </summary>
    public Transform SpanwRoot
    {
        get { return _spawnRoot.transform; }
    }

    public int SpawnSeed { get; private set; }

    public Transform LeftLimitTransform
    {
        get { return _leftLimit; }
    }

    public Transform RightLimitTransform
    {
        get { return _rightLimit; }
    }

    // Use this for initialization
    private void Start()
    {
        _sessionBegin = DateTime.Now;
        // The base seed is the millisecond part of the start time, so it lies from 0 to 999.
        _baseSeed = _sessionBegin.TimeOfDay.Milliseconds;
        _startPos = transform.position;
        _spawnRoot = new GameObject("CaravanSpawnRoot");
        GatherSpawnersFromHierarchy();
    }

    private void Update()
    {
        float xPos = transform.position.x;
        float xDelta = xPos - _lastXPos;

        // Only forward motion counts; moving back neither adds distance nor spawns.
        if (xDelta > 0f)
        {
            _distanceTravelled += Mathf.Abs(xDelta);

            // With spacing 2, a carry of 0.5 plus a move of 4 gives 4.5. That spawns at xPos - 2.5
            // and at xPos - 0.5 and leaves 0.5 for the next frame.
            while (_distanceTravelled > _distanceBetweendSpawns)
            {
                _distanceTravelled -= _distanceBetweendSpawns;
                OnSpawn(xPos - _distanceTravelled);
            }
        }

        _lastXPos = xPos;
    }

    private void GatherSpawnersFromHierarchy()
    {
        var spawners = GetComponentsInChildren<CaravanSpawner>();

        // Seperate according to priority groups
        for (int i = 0; i < spawners.Length; i++)
        {
            var spawner = spawners[i];
            // Spawners sharing a parent form one group, keyed by that parent's instance ID.
            var key = spawner.transform.parent.GetInstanceID();
            
            if (!_caravanSpawnerGroups.ContainsKey(key))
            {
                _caravanSpawnerGroups.Add(key, new List<CaravanSpawner>());
            }

            _caravanSpawnerGroups[key].Add(spawner);
        }

        // Sort each priority group so higher priority comes first
        foreach (var group in _caravanSpawnerGroups)
        {
            var spawnerList = group.Value;
            spawnerList.Sort((a, b) => a.SpawnPriority.CompareTo(b.SpawnPriority));
        }
    }

    private void OnSpawn(float xPosition)
    {
        // Take one item from each group, if not available goto next group.
        Dictionary<int, List<CaravanSpawner>>.Enumerator enumerator = _caravanSpawnerGroups.GetEnumerator();
        while (enumerator.MoveNext())
        {
            SpawnFromGroup(enumerator.Current.Key, xPosition);
        }
    }

    private void SpawnFromGroup(int groupKey, float xPosition)
    {
        for (int i = 0; i < _caravanSpawnerGroups[groupKey].Count; i++)
        {
            var spawner = _caravanSpawnerGroups[groupKey][i];
            
            if (spawner.Spawn(xPosition))
            {
                break;
            }
        }
    }

    public void OnReset()
    {
        // The seed steps up by one for every three whole minutes since Start: a base of 412 at 7.5
        // minutes gives 412 + 2.
        SpawnSeed = _baseSeed + (int)(DateTime.Now - _sessionBegin).TotalMinutes / 3;
        transform.position = _startPos;
        // The first Update after a reset measures its delta from this value rather than from the
        // old position.
        _lastXPos = -transform.InverseTransformPoint(_mostFrontSpawner.position).x;
        _distanceTravelled = 0f;
        if (Reset != null)
        {
            // Reset handlers run after the new seed and position are set, so they read the fresh
            // SpawnSeed.
            Reset();
        }
    }

    [Conditional("UNITY_EDITOR")]
    private void DebugVizualize(float dist)
    {
        Vector3 rayStart = transform.position;
        rayStart.x = dist;
    }
}
