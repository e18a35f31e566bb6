using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utility
{
    /// <summary>
    /// Reuses list items: one prefab per item component type. Obtain hands out a freed instance of
    /// the type or a new one made from the prefab that carries that component, as a child of the
    /// pool; Free hides an instance, takes it back under the pool and keeps it for the next Obtain.
    /// </summary>
    public class PrefabInstancePool : MonoBehaviour
    {
        public GameObject[] prefabs;

        Dictionary<Type, Stack<GameObject>> mFree = new Dictionary<Type, Stack<GameObject>>();

        public GameObject Obtain(Type type)
        {
            Stack<GameObject> free;
            if (mFree.TryGetValue(type, out free))
            {
                while (free.Count > 0)
                {
                    GameObject go = free.Pop();
                    if (go == null)
                        continue;
                    go.SetActive(true);
                    return go;
                }
            }

            GameObject prefab = FindPrefab(type);
            if (prefab == null)
                throw new ArgumentException("PrefabInstancePool has no prefab with " + type.Name);

            GameObject instance = (GameObject)Instantiate(prefab, transform);
            instance.SetActive(true);
            return instance;
        }

        public void Free(Type type, GameObject instance)
        {
            if (instance == null)
                return;

            Stack<GameObject> free;
            if (!mFree.TryGetValue(type, out free))
            {
                free = new Stack<GameObject>();
                mFree.Add(type, free);
            }
            instance.SetActive(false);
            instance.transform.SetParent(transform, false);
            if (!free.Contains(instance))
                free.Push(instance);
        }

        GameObject FindPrefab(Type type)
        {
            if (prefabs == null)
                return null;
            foreach (GameObject prefab in prefabs)
            {
                if (prefab != null && prefab.GetComponent(type) != null)
                    return prefab;
            }
            return null;
        }
    }
}
