/*
 * Keeps the registry of user-imported OBJ models, their icon sprites and a cache of loaded model
 * objects. Init reads the registry from model.json, resets the cache and starts loading every
 * listed icon asynchronously. IsReady turns true once each icon load has reported back, whether it
 * worked or failed. Import opens a file panel, and OnOpen then loads the chosen OBJ, snapshots it,
 * copies it with its icon into its own folder under PathConfig.ModelPath, and records and saves it
 * in the registry. Models are later loaded on demand from that folder and kept as children of one
 * cache object until ClearCache destroys them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UIWidgets;
namespace ElraVex
{
    class TA_ModelResourceManager : TA_Singleton<TA_ModelResourceManager>
    {
        /// <summary>
        /// Callback set by Import and run once OnOpen finishes; it is cleared after it runs or when
        /// the panel is cancelled.
        /// </summary>
        private Action m_importAction;
        protected override void Init()
        {
            // Cleared before loading so IsReady compares only this run's icon results against the
            // registry.
            importedSnapshotDict.Clear();
            list = ImportResourceFileList.Load("model.json");
            ClearCache();
            foreach (string fileName in list.files.Keys)
            {
                LoadSnapshot(fileName);
            }
        }

        public Sprite GetSnapshot(string name)
        {
            Sprite sprite = null;
            // Looks only in the built-in snapshot cache and Resources/ObjectSnapshots; imported
            // icons live in importedSnapshotDict and are not returned here. Only sprites that are
            // found get cached, so a missing name repeats Resources.Load on every call.
            snapshotDict.TryGetValue(name, out sprite);
            if (sprite == null)
            {
                sprite = Resources.Load<Sprite>("ObjectSnapshots/" + name);
                if (sprite != null)
                {
                    snapshotDict.Add(name, sprite);
                }
            }
            return sprite;
        }

        public bool IsReady()
        {
            // Each listed file adds exactly one entry when its icon load finishes, even on
            // failure, so equal counts mean every load has reported back; OnOpen adds to both
            // sides, which keeps them equal.
            return importedSnapshotDict.Count == list.files.Count;
        }

        private void LoadSnapshot(string fileName)
        {
            string texturePath = GetIconFilePath(fileName);
            TA_ResourceManager.Instance.LoadFromRawPath(texturePath, (www) =>
            {
                // A failed or missing icon still records a null entry; otherwise the count would
                // stay short and IsReady would never become true.
                if (www.isDone && string.IsNullOrEmpty(www.error))
                {
                    AddSnapshot(fileName, www.texture);
                }
                else
                {
                    AddSnapshot(fileName, null);
                }
            });
        }

        private void AddSnapshot(string fileName, Texture2D texture)
        {
            if (texture != null)
            {
                // The sprite covers the whole texture with a centred pivot: a 256x128 icon gives a
                // rect from (0,0) to (256,128) and pivot (0.5,0.5). Indexer assignment replaces an
                // existing entry instead of throwing.
                importedSnapshotDict[fileName] = Sprite.Create(texture, new Rect(Vector2.zero, new Vector2(texture.width, texture.height)), Vector2.one*0.5f);
            }
            else
            {
                importedSnapshotDict[fileName] = null;
            }
        }

        public void Import(Action importAction)
        {
            m_importAction = importAction;
            // Only .obj files are offered; OnOpen runs for a chosen file and the last lambda runs
            // on cancel.
            TA_ProjectManager.Instance.OpenLoadPanel(new string[] { "*.obj" },
                TA_LocalizationManager.Instance.GetString("KEY_IMPORT_MODEL"),
                false, false, string.Empty, OnOpen, () =>
                {
                    m_importAction = null;
                });
        }

        private void OnOpen(string path, string name)
        {
            name = Path.GetFileNameWithoutExtension(name);
            GameObject obj = LoadOBJFile(path, name);
            // The same snapshot texture is later written as the icon JPG and turned into the
            // imported sprite.
            Texture2D texture = TA_SceneManager.Instance.snapshot.TakeObjectSnapshot(obj);
            TA_Helper.SetLayerRecursively(obj, TA_Helper.Layer.Cache);
            if (!Directory.Exists(PathConfig.ModelPath))
            {
                Directory.CreateDirectory(PathConfig.ModelPath);
            }
            // The folder comes from the deduplicated name, so a second import of chair.obj goes to
            // a chair2 folder rather than onto the first one's files.
            name = GetObjName(name);
            string folderPath = Path.Combine(PathConfig.ModelPath, name);
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            string fileName = Path.Combine(folderPath, "model");
            // The copy is stored under the fixed name model with no extension, which is the path
            // GetModelFilePath builds when loading it back.
            File.Copy(path, fileName, true);
            File.WriteAllBytes(Path.Combine(folderPath, "icon"), texture.EncodeToJPG());
            TA_ExportToEditorResourceData data = new TA_ExportToEditorResourceData();
            data.Name = name;
            data.Type = "Model";
            data.VenueName = "OBJ";
            data.assetType = AssetType.Raw.ToString();
            // Registry entry keyed by the unique name; it is saved straight away so the next Init
            // lists it and loads its icon.
            list.files[name] = data;
            list.Save();
            AddSnapshot(name, texture);
            // Keeps the already loaded object so GetImportedGameObject does not read the file
            // again; Dictionary.Add throws on a repeated key, and this relies on GetObjName giving
            // a name not yet in the registry.
            SaveCache(name, obj);
            m_importAction();
            m_importAction = null;
        }
        /// <summary>
        /// 根据名称生成不重复的名称
        /// </summary>
        private string GetObjName(string name)
        {
            string result = name;
            // Suffixes start at 2 and count up: with chair and chair2 registered, chair becomes
            // chair3. Only registry keys are checked, not folders on disk.
            int i = 2;
            while (list.files.ContainsKey(result))
            {
                result = name + i;
                i++;
            }
            return result;

        }

        #region 动态载入

        /// <summary>
        /// 原始文件列表
        /// </summary>
        ImportResourceFileList list;

        Dictionary<string, GameObject> cacheGameObject = new Dictionary<string, GameObject>();

        GameObject cacheParent;

        Dictionary<string, Sprite> importedSnapshotDict = new Dictionary<string, Sprite>();
        Dictionary<string, Sprite> snapshotDict = new Dictionary<string, Sprite>();

        /// <summary>
        /// Builds a new list on each read, so later imports do not change a list a caller already
        /// holds.
        /// </summary>
        public List<TA_ExportToEditorResourceData> importedModelList
        {
            get
            {
                return list.files.Values.ToList();
            }
        }

        public List<string> importedModelNameList
        {
            get
            {
                return list.files.Keys.ToList();
            }
        }

        public void ClearCache()
        {
            if (cacheParent != null)
            {
                // Destroying the parent also destroys every cached model parented under it, so the
                // dictionary is cleared to match.
                GameObject.Destroy(cacheParent);
            }
            cacheGameObject.Clear();
            // A fresh parent is created so SaveCache always has a live transform to attach to.
            cacheParent = new GameObject("ModelCache");
            cacheParent.layer = TA_Helper.Layer.Cache;
        }

        public void GetImportedGameObject(string name, Action<string, GameObject> callback)
        {
            GameObject go = GetImportedGameObject(name);
            // Runs synchronously; go is null when the model cannot be loaded, so a waiting caller
            // still hears back.
            callback(name, go);
        }

        public string GetIconFilePath(string fileName)
        {
            return Path.Combine(Path.Combine(PathConfig.ModelPath, fileName), "icon");
        }

        public string GetModelFilePath(string fileName)
        {
            return Path.Combine(Path.Combine(PathConfig.ModelPath, fileName), "model");
        }

        public TA_ExportToEditorResourceData GetModelData(string name)
        {
            TA_ExportToEditorResourceData data = null;
            list.files.TryGetValue(name, out data);
            return data;
        }

        GameObject GetImportedGameObject(string name)
        {
            GameObject go = null;
            // A cache miss loads from the model file; a null result is not cached, so a later call
            // tries the file again.
            if (!cacheGameObject.TryGetValue(name, out go))
            {
                string path = GetModelFilePath(name);
                go = LoadOBJFile(path, name);
                if (go != null)
                    SaveCache(name, go);
            }
            return go;
        }

        void SaveCache(string name, GameObject go)
        {
            // Passing false keeps the object's local position, rotation and scale values once it
            // is under the cache parent.
            go.transform.SetParent(cacheParent.transform, false);
            cacheGameObject.Add(name, go);
        }


        GameObject LoadOBJFile(string path, string name)
        {
            return OBJLoader.LoadOBJFile(path, TA_Helper.Layer.Cache);
        }

        #endregion
    }

    /// <summary>
    /// 导入模型列表
    /// </summary>
    [Serializable]
    class ImportResourceFileList
    {
        [SerializeField]
        public Dictionary<string, TA_ExportToEditorResourceData> files = new Dictionary<string, TA_ExportToEditorResourceData>();

        static string GetFilePath(string fileName)
        {
            return Path.Combine(Application.persistentDataPath, fileName);
        }

        string m_fileName;
        string filePath
        {
            get
            {
                return GetFilePath(m_fileName);
            }
        }

        public static ImportResourceFileList Load(string fileName)
        {
            string filePath = GetFilePath(fileName);
            ImportResourceFileList list = null;
            // A missing file yields an empty registry; nothing is written until Save is called.
            if (File.Exists(filePath))
            {
                list = JsonConvert.DeserializeObject<ImportResourceFileList>(File.ReadAllText(filePath));
            }
            else
            {
                list = new ImportResourceFileList();
            }
            // The file name is set after deserializing so Save writes back to the same file under
            // persistentDataPath.
            list.m_fileName = fileName;
            return list;
        }

        public void Save()
        {
            // Creates the parent folder first, then overwrites the whole file with the current
            // registry.
            if (!Directory.Exists(Path.GetDirectoryName(filePath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            }
            File.WriteAllText(filePath, JsonConvert.SerializeObject(this));
        }
    }
}
