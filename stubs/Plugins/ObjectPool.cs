// Stands in for the object-pool plug-in (ObjectPoolExtensions): inactive copies of a prefab, spawned and recycled.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps, per prefab, a list of inactive copies and a map from each spawned copy to its prefab:
/// Take reuses the last pooled copy or instantiates a new one, Recycle deactivates, unparents and
/// returns a tracked copy to its prefab's list, and Pooled drops copies already destroyed before
/// any count or reuse.
/// </summary>
public static class ObjectPoolExtensions
{
    private static readonly Dictionary<GameObject, List<GameObject>> s_pooled = new Dictionary<GameObject, List<GameObject>>();
    private static readonly Dictionary<GameObject, GameObject> s_spawned = new Dictionary<GameObject, GameObject>();

    public static void CreatePool<T>(this T prefab, int initialPoolSize) where T : Component
    {
        prefab.gameObject.CreatePool(initialPoolSize);
    }

    public static void CreatePool(this GameObject prefab, int initialPoolSize)
    {
        var pooled = Pooled(prefab);
        while (pooled.Count < initialPoolSize)
        {
            var obj = (GameObject)Object.Instantiate(prefab);
            obj.SetActive(false);
            pooled.Add(obj);
        }
    }

    public static int CountPooled(this GameObject prefab)
    {
        return Pooled(prefab).Count;
    }

    public static GameObject Spawn(this GameObject prefab)
    {
        return Take(prefab, null, prefab.transform.localPosition, prefab.transform.localRotation);
    }

    public static T Spawn<T>(this T prefab, Transform parent) where T : Component
    {
        return prefab.Spawn(parent, parent.position, parent.rotation);
    }

    public static T Spawn<T>(this T prefab, Transform parent, Vector3 position, Quaternion rotation) where T : Component
    {
        return Take(prefab.gameObject, parent, position, rotation).GetComponent<T>();
    }

    // A copy that no pool holds is destroyed.
    public static void Recycle(this GameObject obj)
    {
        GameObject prefab;
        if (!s_spawned.TryGetValue(obj, out prefab))
        {
            Object.Destroy(obj);
            return;
        }
        s_spawned.Remove(obj);
        obj.BroadcastMessage("OnRecycle", SendMessageOptions.DontRequireReceiver);
        obj.SetActive(false);
        obj.transform.SetParent(null);
        Pooled(prefab).Add(obj);
    }

    public static void RecycleAll<T>(this T prefab) where T : Component
    {
        foreach (var pair in s_spawned.Where(p => p.Value == prefab.gameObject).ToList())
        {
            if (pair.Key)
            {
                pair.Key.Recycle();
            }
            else
            {
                s_spawned.Remove(pair.Key);
            }
        }
    }

    // Places, parents and activates a pooled copy, or a new one when none is left.
    private static GameObject Take(GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
    {
        var pooled = Pooled(prefab);
        GameObject obj;
        if (pooled.Count > 0)
        {
            obj = pooled[pooled.Count - 1];
            pooled.RemoveAt(pooled.Count - 1);
        }
        else
        {
            obj = (GameObject)Object.Instantiate(prefab, position, rotation);
        }
        obj.transform.SetParent(parent);
        obj.transform.position = position;
        obj.transform.rotation = rotation;
        s_spawned[obj] = prefab;
        obj.SetActive(true);
        return obj;
    }

    // The prefab's pool, less the copies destroyed with their scene.
    private static List<GameObject> Pooled(GameObject prefab)
    {
        List<GameObject> pooled;
        if (!s_pooled.TryGetValue(prefab, out pooled))
        {
            s_pooled[prefab] = pooled = new List<GameObject>();
        }
        pooled.RemoveAll(o => !o);
        return pooled;
    }
}
