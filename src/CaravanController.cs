/*
 * Caches the required CaravanRecycler in Awake. When a CaravanSpawnManager reports a spawn, it
 * starts recycling checks against that manager's left and right limit transforms.
 */
using UnityEngine;

[RequireComponent(typeof(CaravanRecycler))]
public class CaravanController : MonoBehaviour
{
    private CaravanRecycler _recycler;

    private void Awake()
    {
        _recycler = GetComponent<CaravanRecycler>();
    }

    private void Start()
    {
        Init();
    }
 
    protected virtual void Init()
    {
    }

    public virtual void Spawned(CaravanSpawnManager spawnManager)
    {
        _recycler.StartCheckingForRecycle(spawnManager.LeftLimitTransform, spawnManager.RightLimitTransform);
    }
}
