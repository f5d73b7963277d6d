using UnityEngine;

namespace biscuit.Utils
{
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        // The scene's T, or a new one on an object named after T.
        public static T Instance => instance == null ? instance = FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>() : instance;
    }
}
