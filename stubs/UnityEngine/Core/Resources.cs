// Stand-in for UnityEngine's Resources (engine not available here): text files under the output's
// Resources folder, prefabs registered by the host, blank placeholders for art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Func<GameObject>> s_builders = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<(string, Type), Object> s_assets = new Dictionary<(string, Type), Object>();
        static int s_building;

        // True while a prefab builder runs: objects created then are prefab assets (never awake,
        // not part of any scene).
        internal static bool BuildingAsset
        {
            get { return s_building > 0; }
        }

        public static string RootFolder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        // Host API: the prefab at 'path' is built once by 'build' and kept as an asset;
        // Instantiate copies it.
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            path = Normalize(path);
            s_builders[path] = build;
            s_prefabs.Remove(path);
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            path = Normalize(path);
            GameObject prefab = Prefab(path);
            if (prefab != null)
            {
                if (type.IsInstanceOfType(prefab))
                {
                    return prefab;
                }
                if (typeof(Component).IsAssignableFrom(type))
                {
                    return prefab.GetComponent(type);
                }
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                return LoadText(path);
            }
            if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type.IsAbstract || typeof(TextAsset).IsAssignableFrom(type))
            {
                return null;
            }
            // Any other concrete type with no registered prefab or text file gets a blank
            // placeholder instance, cached per path and type, so a wrong path still yields an
            // object here; Unity returns null when no asset exists at the path.
            return Placeholder(path, type);
        }

        public static Object[] LoadAll(string path)
        {
            return LoadAll(path, typeof(Object));
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object o in LoadAll(path, typeof(T)))
            {
                result.Add((T)o);
            }
            return result.ToArray();
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string folder = Normalize(path);
            string prefix = folder.Length == 0 ? string.Empty : folder + "/";
            List<Object> result = new List<Object>();
            foreach (string key in new List<string>(s_builders.Keys))
            {
                if (key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) || key.Equals(folder, StringComparison.OrdinalIgnoreCase))
                {
                    Object o = Load(key, systemTypeInstance);
                    if (o != null)
                    {
                        result.Add(o);
                    }
                }
            }
            string dir = FindEntry(RootFolder, folder, true);
            if (dir != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string file in Directory.GetFiles(dir))
                {
                    if (!file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                    {
                        result.Add(LoadText(prefix + Path.GetFileNameWithoutExtension(file)));
                    }
                }
            }
            return result.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // The operation is finished before it is returned, and no asset is unloaded or dropped
            // from the caches; Unity unloads unreferenced assets over the following frames.
            AsyncOperation op = new AsyncOperation();
            op.Finish();
            return op;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object o in Object.Scan(typeof(T), true))
            {
                result.Add((T)o);
            }
            return result.ToArray();
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return new List<Object>(Object.Scan(type, true)).ToArray();
        }

        // Assets handed out so far that are not GameObjects (text, placeholders).
        internal static IEnumerable<Object> LoadedAssets()
        {
            return new List<Object>(s_assets.Values);
        }

        static string Normalize(string path)
        {
            return (path ?? string.Empty).Replace('\\', '/').Trim().Trim('/');
        }

        static GameObject Prefab(string path)
        {
            if (s_prefabs.TryGetValue(path, out GameObject built) && built != null)
            {
                return built;
            }
            if (!s_builders.TryGetValue(path, out Func<GameObject> build))
            {
                return null;
            }
            GameObject prefab = null;
            s_building++;
            try
            {
                prefab = build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                s_building--;
            }
            if (prefab != null)
            {
                s_prefabs[path] = prefab;
            }
            return prefab;
        }

        static TextAsset LoadText(string path)
        {
            if (s_assets.TryGetValue((path, typeof(TextAsset)), out Object cached) && cached != null)
            {
                return (TextAsset)cached;
            }
            string file = FindEntry(RootFolder, path, false);
            if (file == null)
            {
                return null;
            }
            TextAsset asset = new TextAsset(File.ReadAllText(file));
            asset.name = Path.GetFileNameWithoutExtension(file);
            s_assets[(path, typeof(TextAsset))] = asset;
            return asset;
        }

        static Object Placeholder(string path, Type type)
        {
            if (s_assets.TryGetValue((path, type), out Object cached) && cached != null)
            {
                return cached;
            }
            Object asset;
            try
            {
                asset = (Object)Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                asset = (Object)RuntimeHelpers.GetUninitializedObject(type);
            }
            int slash = path.LastIndexOf('/');
            asset.name = slash < 0 ? path : path.Substring(slash + 1);
            s_assets[(path, type)] = asset;
            return asset;
        }

        // A file (any extension or none) or folder under root, matching the path case-insensitively.
        static string FindEntry(string root, string path, bool folder)
        {
            if (!Directory.Exists(root))
            {
                return null;
            }
            string current = root;
            string[] parts = path.Length == 0 ? new string[0] : path.Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                bool last = i == parts.Length - 1;
                string match = null;
                if (last && !folder)
                {
                    foreach (string file in Directory.GetFiles(current))
                    {
                        string fileName = Path.GetFileName(file);
                        if (fileName.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                        if (fileName.Equals(parts[i], StringComparison.OrdinalIgnoreCase))
                        {
                            return file;
                        }
                        if (match == null && Path.GetFileNameWithoutExtension(fileName).Equals(parts[i], StringComparison.OrdinalIgnoreCase))
                        {
                            match = file;
                        }
                    }
                    return match;
                }
                foreach (string dir in Directory.GetDirectories(current))
                {
                    if (Path.GetFileName(dir).Equals(parts[i], StringComparison.OrdinalIgnoreCase))
                    {
                        match = dir;
                        break;
                    }
                }
                if (match == null)
                {
                    return null;
                }
                current = match;
            }
            return current;
        }

        internal static void Reset()
        {
            s_prefabs.Clear();
            s_assets.Clear();
            s_building = 0;
        }
    }
}
