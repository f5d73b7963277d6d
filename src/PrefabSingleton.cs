/*
 * Instantiates T's prefab on first use, from the Resources path in T's Prefab attribute, and
 * caches the copy. The engine's == counts a destroyed copy as null, so after a reset Instance
 * makes a fresh one.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace biscuit.Utils
{
    // The Resources path of the prefab that a PrefabSingleton instantiates.
    public class PrefabAttribute(string path) : Attribute
    {
        public readonly string path = path;
    }

    public class PrefabSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    // A T without the attribute gives null here and throws.
                    string path = typeof(T).GetCustomAttribute<PrefabAttribute>().path;
                    instance = Instantiate(Resources.Load<GameObject>(path)).GetComponent<T>();
                }
                return instance;
            }
        }

        public virtual T Show()
        {
            gameObject.SetActive(true);
            return this as T;
        }
    }
}
