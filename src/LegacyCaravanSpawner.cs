/*
 * Lays out a row of caravans along x from this object's position, picking each prefab by weight
 * and spacing them with Perlin noise. Awake turns the weights into running totals once.
 * SpawnCaravans instantiates, scales and parents the caravans and records them, so RespawnCaravans
 * can destroy and rebuild the row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LegacyCaravanSpawner : MonoBehaviour
{
    [SerializeField] private int _instances = 50;
    [SerializeField] private Transform _caravanPrefab;
    [SerializeField] private float _maxSpacing = 5.0f;
    [SerializeField] private float _minSpacing = 1.0f;
    [SerializeField] private bool _spawnOnAwake;
    [SerializeField] private SpawnPair[] _spawnPairs;

    private List<Transform> _spawns = new List<Transform>();

    private int _totalWeight;
    private float _scale = 1.0f;

    public float Scale
    {
        get { return _scale; }
        set { _scale = value; }
    }

    public float SpawnInstances
    {
        set { _instances = (int)value; }
    }

    // Use this for initialization
    void Awake()
    {
        _totalWeight = 0;
        for (int i = 0; i < _spawnPairs.Length; i++)
        {
            int weight = _spawnPairs[i].Weight;
            // Weights 3 and 5 become 3 and 8, with a total of 8.
            _spawnPairs[i].Weight += _totalWeight;
            _totalWeight += weight;
        }
    }

    void Start()
    {
        if (_spawnOnAwake)
        {
            SpawnCaravans();
        }
    }

    public void SpawnCaravans()
    {
        Vector3 position = transform.position;
        for (int i = 0; i < _instances; i++)
        {
            // The target lies from 0 to the total, and the first pair whose running total reaches
            // it is picked. With totals 3 and 8, a target of 4 picks the second pair.
            int target = Mathf.RoundToInt(UnityEngine.Random.Range(0f, 1f) * _totalWeight);
            int spawnPairIndex = -1;
            do
            {
                spawnPairIndex++;
            } while (_spawnPairs[spawnPairIndex].Weight < target);
            Transform spawn = Instantiate(_spawnPairs[spawnPairIndex].Prefab, position, Quaternion.identity) as Transform;
            spawn.localScale = Vector3.one * _scale;
            // Noise is sampled across 20 units however many instances there are, so the spacing
            // pattern stretches with the count.
            float random = Mathf.PerlinNoise((float)i / _instances * 20f, 0f);
            // Squaring pulls spacing toward the minimum: noise 0.5 becomes 0.25, giving 1 + 0.25 ×
            // 4 = 2 with the default spacings.
            random *= random;
            Debug.DrawRay(new Vector3(i * 0.1f, 0f, 0f), Vector3.up * random, Color.white, 10f, false);
            position.x += _minSpacing + random * (_maxSpacing - _minSpacing);
            spawn.SetParent(transform);
            _spawns.Add(spawn);
        }
    }


    public void RespawnCaravans()
    {
        DestroySpawns();
        SpawnCaravans();
    }

    private void DestroySpawns()
    {
        for (int i = 0; i < _spawns.Count; i++)
        {
            if (_spawns[i] != null)
            {
                Destroy(_spawns[i].gameObject);
            }
        }

        _spawns.Clear();
    }
}
