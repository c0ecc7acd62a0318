// Stand-in for UnityEngine's GameObject (engine not available here).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // Every live GameObject (scene objects, DontDestroyOnLoad objects and prefab assets).
        internal static readonly List<GameObject> s_all = new List<GameObject>();

        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_isAsset;
        internal bool m_dontDestroy;
        internal bool m_destroying;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Transform())
        {
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, Transform t)
        {
            m_name = name;
            m_isAsset = Resources.BuildingAsset;
            s_all.Add(this);
            m_transform = t;
            t.m_gameObject = this;
            m_components.Add(t);
            Transform.s_roots.Add(t);
        }

        // Every live root object of the scene(s), DontDestroyOnLoad ones included (not prefab assets).
        public static IEnumerable<GameObject> AllRoots
        {
            get
            {
                foreach (Transform t in Transform.s_roots.ToArray())
                {
                    GameObject go = t.m_gameObject;
                    if (!go.m_destroyed && !go.m_isAsset)
                    {
                        yield return go;
                    }
                }
            }
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any string is stored as a tag in this stub; Unity throws a UnityException when a tag
        /// that is not defined in the tag manager is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// Any int is stored here; Unity accepts only layers 0 to 31 and logs an error for any
        /// other value.
        /// </summary>
        public int layer { get; set; }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; !ReferenceEquals(t, null); t = t.m_parent)
                {
                    if (!t.m_gameObject.m_activeSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        // Active in a loaded scene: what runs messages and coroutines (prefab assets never do).
        internal bool IsLive
        {
            get { return !m_destroyed && !m_destroying && !m_isAsset && activeInHierarchy; }
        }

        public Scene scene
        {
            get
            {
                if (m_isAsset)
                {
                    return default(Scene);
                }
                // Every scene object not marked DontDestroyOnLoad reports the active scene in this
                // stub, while Unity reports the scene the object actually belongs to, which can
                // differ when several scenes are loaded.
                return m_dontDestroy ? Scene.DontDestroyScene : SceneManager.GetActiveScene();
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value || m_destroyed)
            {
                return;
            }
            m_activeSelf = value;
            Lifecycle.RefreshTree(this);
        }

        internal void SetDontDestroy(bool value)
        {
            m_dontDestroy = value;
            foreach (Transform child in m_transform.m_children)
            {
                child.m_gameObject.SetDontDestroy(value);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: '" + componentType + "' is not a concrete Component type.");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType.IsInstanceOfType(m_transform))
                {
                    return m_transform;
                }
                Transform replacement = (Transform)Cloner.CreateObject(componentType);
                m_transform.ReplaceWith(replacement);
                return replacement;
            }
            foreach (Type required in Lifecycle.RequiredComponents(componentType))
            {
                if (GetComponent(required) == null)
                {
                    AddComponent(required);
                }
            }
            Component c = (Component)Cloner.CreateObject(componentType);
            Attach(c);
            Lifecycle.Refresh(c);
            return c;
        }

        // Attaches a new component without running its messages.
        internal void Attach(Component c)
        {
            c.m_gameObject = this;
            m_components.Add(c);
            if (c is MonoBehaviour mb)
            {
                EngineLoop.s_behaviours.Add(mb);
            }
        }

        /// <summary>
        /// Any T is accepted here and simply yields default when nothing matches; Unity throws an
        /// ArgumentException when T is neither a Component type nor an interface.
        /// </summary>
        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T t && !c.m_destroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c) && !c.m_destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && (c.GetType().Name == type || c.GetType().FullName == type))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            CollectOwn(result);
            return result.ToArray();
        }

        void CollectOwn<T>(List<T> result)
        {
            foreach (Component c in m_components)
            {
                if (c is T t && !c.m_destroyed)
                {
                    result.Add(t);
                }
            }
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return default(T);
            }
            T own = GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in m_transform.m_children)
            {
                T found = child.m_gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            CollectInChildren(result, includeInactive);
            return result.ToArray();
        }

        void CollectInChildren<T>(List<T> result, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            CollectOwn(result);
            foreach (Transform child in m_transform.m_children)
            {
                child.m_gameObject.CollectInChildren(result, includeInactive);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; !ReferenceEquals(t, null); t = t.m_parent)
            {
                if (!t.m_gameObject.activeInHierarchy)
                {
                    continue;
                }
                T found = t.m_gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = Messages.Send(this, methodName, value);
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                if (Messages.SendTree(child.m_gameObject, methodName, value))
                {
                    received = true;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
            {
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject root in AllRoots)
                {
                    if (root.name != first || !root.activeInHierarchy)
                    {
                        continue;
                    }
                    Transform found = slash < 0 ? root.m_transform : root.m_transform.Find(path.Substring(slash + 1));
                    if (!ReferenceEquals(found, null) && found.m_gameObject.activeInHierarchy)
                    {
                        return found.m_gameObject;
                    }
                }
                return null;
            }
            foreach (GameObject go in ActiveInScene())
            {
                if (go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        /// <summary>
        /// A tag that is not defined just gives null in this stub, unlike Unity, which throws a
        /// UnityException for it.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in ActiveInScene())
            {
                if (go.tag == tag)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject go in ActiveInScene())
            {
                if (go.tag == tag)
                {
                    result.Add(go);
                }
            }
            return result.ToArray();
        }

        // Active scene objects, depth first from the roots.
        internal static IEnumerable<GameObject> ActiveInScene()
        {
            Stack<Transform> stack = new Stack<Transform>();
            List<GameObject> roots = new List<GameObject>(AllRoots);
            for (int i = roots.Count - 1; i >= 0; i--)
            {
                stack.Push(roots[i].m_transform);
            }
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                GameObject go = t.m_gameObject;
                if (go.m_destroyed || !go.m_activeSelf)
                {
                    continue;
                }
                yield return go;
                for (int i = t.m_children.Count - 1; i >= 0; i--)
                {
                    stack.Push(t.m_children[i]);
                }
            }
        }
    }
}
