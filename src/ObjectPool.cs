using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds inactive clones of one prefab under this object. The template is the Resources prefab
/// "Prefabs/ObjectPool"; GameManager.InitPools makes one pool per prefab.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    // When no clone is free, a pool that will grow makes a new one instead of returning null.
    public bool willGlow;

    List<GameObject> pooledObjects = new List<GameObject>();

    public void InitializePool(GameObject prefab, int size)
    {
        for (int i = 0; i < size; i++)
        {
            AddPooledObject(prefab).SetActive(false);
        }
    }

    public GameObject GetPooledObject(GameObject prefab)
    {
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            if (!pooledObjects[i].activeSelf)
            {
                pooledObjects[i].SetActive(true);
                return pooledObjects[i];
            }
        }
        if (willGlow)
        {
            GameObject go = AddPooledObject(prefab);
            go.SetActive(true);
            return go;
        }
        return null;
    }

    GameObject AddPooledObject(GameObject prefab)
    {
        GameObject go = Instantiate(prefab) as GameObject;
        go.transform.SetParent(transform);
        pooledObjects.Add(go);
        return go;
    }
}
