/*
 * Reuses objects by handing out the first inactive instance from a pool, and creates a new one
 * when none is free. An object counts as free only while it is inactive, so callers return it by
 * deactivating it.
 */
using UnityEngine;
using System.Collections.Generic;

public class csObjectPool : MonoBehaviour
{
    public Pool[] poolList;

    private static csObjectPool inst;
    public static csObjectPool Inst
    {
        get
        {
            if (inst == null)
            {
                inst = FindObjectOfType(typeof(csObjectPool)) as csObjectPool;
            }
            return inst;
        }
    }
    [System.Serializable] public class Pool
    {
        public GameObject pooledObject;
        public int pooledAmount;
        public List<Transform> pooledObjects;
    }

    void Awake()
    {
        // Only poolList[1] is filled ahead of time, with inactive copies; other pools and skill
        // start with what they hold and grow on demand.
        for (int i = 0; i < poolList[1].pooledAmount; i++)
        {
            GameObject temp = Instantiate(poolList[1].pooledObject) as GameObject;
            poolList[1].pooledObjects.Add(temp.transform);
            poolList[1].pooledObjects[i].gameObject.SetActive(false);
        }
    }

    public Transform GetObj(int num)
    {
        for (int i = 0; i < poolList[num].pooledObjects.Count; i++)
        {
            if (!poolList[num].pooledObjects[i].gameObject.activeSelf)
            {
                return poolList[num].pooledObjects[i];
            }
        }
        // New instances stay in the pool for good, so it never shrinks.
        GameObject go= Instantiate(poolList[num].pooledObject) as GameObject;
        poolList[num].pooledObjects.Add(go.transform);
        return go.transform;
    }

    public Pool skill;
    public Transform GetSkill()
    {
        for (int i = 0; i < skill.pooledObjects.Count; i++)
        {
            if (!skill.pooledObjects[i].gameObject.activeSelf)
            {
                return skill.pooledObjects[i];
            }
        }
        GameObject go = Instantiate(skill.pooledObject) as GameObject;
        skill.pooledObjects.Add(go.transform);
        return go.transform;
    }
}
