// Working replacement for the Cyvatix library: SingletonGlobal<T>, a global MonoBehaviour singleton that lives across scenes.
using UnityEngine;

namespace Cyvatix.Core
{
    public class SingletonGlobal<T> : MonoBehaviour where T : SingletonGlobal<T>
    {
        private static T instance;

        // Made on first use when no instance exists yet.
        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null)
                        instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return instance;
            }
        }

        protected virtual void Awake()
        {
            if (instance == null)
                instance = (T)this;
            else if (instance != this)
            {
                Destroy(gameObject);
                return;
            }
            DontDestroyOnLoad(gameObject);
        }
    }
}
