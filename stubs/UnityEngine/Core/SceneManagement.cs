// Stand-in for UnityEngine.SceneManagement (engine not available here): scenes are built in code
// by builders the host registers.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    public struct Scene
    {
        internal bool m_valid;
        internal string m_name;
        internal int m_buildIndex;

        internal Scene(string name, int buildIndex)
        {
            m_valid = true;
            m_name = name;
            m_buildIndex = buildIndex;
        }

        internal static Scene DontDestroyScene
        {
            get { return new Scene("DontDestroyOnLoad", -1); }
        }

        public string name
        {
            get { return m_name; }
        }

        // -1 for prefab assets and the DontDestroyOnLoad scene, as Unity.
        public int buildIndex
        {
            get { return m_valid ? m_buildIndex : -1; }
        }

        /// <summary>
        /// Any valid scene reports itself as loaded in this stub. In Unity a scene can be valid but
        /// not yet loaded, and isLoaded is false then.
        /// </summary>
        public bool isLoaded
        {
            get { return m_valid; }
        }

        public bool IsValid()
        {
            return m_valid;
        }

        public static bool operator ==(Scene a, Scene b)
        {
            return a.m_valid == b.m_valid && a.m_name == b.m_name && a.m_buildIndex == b.m_buildIndex;
        }

        public static bool operator !=(Scene a, Scene b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Scene s && s == this;
        }

        public override int GetHashCode()
        {
            return (m_name ?? string.Empty).GetHashCode() ^ m_buildIndex;
        }
    }

    public static class SceneManager
    {
        sealed class Request
        {
            public string Name;
            public LoadSceneMode Mode;
            public AsyncOperation Operation;
        }

        static readonly List<string> s_names = new List<string>();
        static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
        static readonly List<Request> s_requests = new List<Request>();
        static Scene s_active = new Scene("Untitled", 0);

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // Host API: a scene's builder creates the objects the scene holds. Build index = order of
        // registration.
        public static void RegisterScene(string name, Action build)
        {
            if (!s_builders.ContainsKey(name))
            {
                s_names.Add(name);
            }
            s_builders[name] = build;
        }

        public static int sceneCountInBuildSettings
        {
            get { return s_names.Count; }
        }

        public static Scene GetActiveScene()
        {
            return s_active;
        }

        // Applied during the next EngineLoop.Step, after the frame's scripts ran, as Unity.
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Enqueue(sceneName, mode, null);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Enqueue(NameOf(sceneBuildIndex), mode, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            AsyncOperation op = new AsyncOperation();
            return Enqueue(sceneName, mode, op) ? op : null;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return LoadSceneAsync(NameOf(sceneBuildIndex), mode);
        }

        static string NameOf(int index)
        {
            return index >= 0 && index < s_names.Count ? s_names[index] : "#" + index;
        }

        static bool Enqueue(string name, LoadSceneMode mode, AsyncOperation op)
        {
            if (name == null || !s_builders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return false;
            }
            s_requests.Add(new Request { Name = name, Mode = mode, Operation = op });
            return true;
        }

        internal static void ProcessLoads()
        {
            foreach (Request r in s_requests.ToArray())
            {
                if (r.Operation != null && !r.Operation.allowSceneActivation)
                {
                    r.Operation.progress = 0.9f;
                    break;
                }
                s_requests.Remove(r);
                Load(r.Name, r.Mode);
                r.Operation?.Finish();
            }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                EngineLoop.ProcessDestroys();
                foreach (GameObject root in new List<GameObject>(GameObject.AllRoots))
                {
                    if (!root.m_dontDestroy)
                    {
                        Object.DestroyImmediate(root);
                    }
                }
                s_active = new Scene(name, s_names.IndexOf(name));
                Time.s_levelLoadTime = Time.s_time;
            }
            Scene scene = new Scene(name, s_names.IndexOf(name));
            Build(s_builders[name]);
            try
            {
                // Only sceneLoaded is raised here. Unity also raises SceneManager.sceneUnloaded
                // for scenes that a Single load removes, and activeSceneChanged when the active
                // scene changes.
                sceneLoaded?.Invoke(scene, mode);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // Runs a builder with Awake/OnEnable held back until it returns, then runs them for every
        // active object, in hierarchy order.
        internal static void Build(Action build)
        {
            Lifecycle.s_defer++;
            try
            {
                build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                Lifecycle.s_defer--;
            }
            if (Lifecycle.s_defer == 0)
            {
                foreach (GameObject root in new List<GameObject>(GameObject.AllRoots))
                {
                    Lifecycle.RefreshTree(root);
                }
            }
        }

        internal static void Reset()
        {
            s_requests.Clear();
            s_active = new Scene("Untitled", 0);
        }
    }
}
