using UnityEngine;

namespace ElraVex
{
    /// <summary>
    /// A scene component with one live instance. Instance finds the scene's object on first use, so
    /// it also works for subclasses whose own Awake hides this one, and makes a new object only
    /// when the scene holds none. CustomDontDestroyOnLoad keeps the first instance across scene
    /// loads; a copy met in a later scene then removes itself.
    /// </summary>
    public class TA_MonoBehaviourSingleton<T> : MonoBehaviour
        where T : TA_MonoBehaviourSingleton<T>
    {
        static T s_instance;

        public static T Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = FindObjectOfType<T>();
                    if (s_instance == null)
                    {
                        // Awake runs inside AddComponent and registers the new object.
                        s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return s_instance;
            }
        }

        /// <summary>
        /// True keeps the instance alive across scene loads.
        /// </summary>
        public virtual bool CustomDontDestroyOnLoad
        {
            get { return false; }
        }

        protected virtual void Awake()
        {
            if (s_instance != null && s_instance != this)
            {
                if (s_instance.CustomDontDestroyOnLoad)
                {
                    // The kept one stays the instance; this copy is removed with its component
                    // only, so other components on its object are left alone.
                    enabled = false;
                    Destroy(this);
                }
                return;
            }

            s_instance = (T)this;
            if (CustomDontDestroyOnLoad)
            {
                DontDestroyOnLoad(gameObject);
            }
        }
    }
}
