/*
 * Caravan that, when spawned, spawns one extra caravan from _caravan at each spawn transform and
 * passes each the same spawn manager.
 */
using UnityEngine;


[RequireComponent(typeof (CaravanRecycler))]
public class StackedCaravanController : CaravanController
{

    [SerializeField] private CaravanController _caravan;
    [SerializeField] private Transform[] _spawnTransforms;

    protected override void Init()
    {
        base.Init();
        // Init prepares the pool for _caravan before any Spawned call draws from it.
        _caravan.CreatePool(10);
    }

    public override void Spawned(CaravanSpawnManager spawnManager)
    {
        base.Spawned(spawnManager);

        for (int i = 0; i < _spawnTransforms.Length; i++)
        {
            CaravanController instaceOfCaravan = _caravan.Spawn(_spawnTransforms[i]);
            instaceOfCaravan.Spawned(spawnManager);
        }
    }
}
