/*
 * A saved project. Json.NET stores its name, scene table, event log, save time, thumbnail name and
 * per-venue settings, while each scene's node group goes into its own file under the project
 * folder. Create wipes and recreates the folder, assigns relative scene paths and saves.
 * LoadFromFile reads the project file from a URL or from disk, then sets ProjectPath and loads
 * each scene file. ProjectPath is not serialized, so one of these must set it before any path
 * method or Save is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using ElraVex;
using Newtonsoft.Json;

namespace ElraVex
{
    [Serializable]
    public class TA_ProjectItem
    {
        /// <summary>
        /// 工程在硬盘上的路径
        /// </summary>
        [NonSerialized]
        public string ProjectPath;

        /// <summary>
        /// 工程名
        /// </summary>
        [UnityEngine.SerializeField]
        public string ProjectName;

        /// <summary>
        /// Keyed by scene name; each value holds the scene file path relative to ProjectPath and,
        /// once loaded or set, its node group.
        /// </summary>
        [UnityEngine.SerializeField]
        public Dictionary<string, TA_SceneItem> Scenes = new Dictionary<string, TA_SceneItem>();

        /// <summary>
        /// Replace makes Json.NET assign a new list on load instead of appending to the existing
        /// one, so the welcome entry added by the constructor is not kept beside the saved entries.
        /// </summary>
        [UnityEngine.SerializeField, JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public List<EventLog> EventLogs = new List<EventLog>();

        /// <summary>
        /// 保存时间(Encoded from System.DateTime.ToFileTime)
        /// </summary>
        [UnityEngine.SerializeField]
        public long SavedTime;

        [UnityEngine.SerializeField]
        public string ThumbnailImgName;

        /// <summary>
        /// The outer key is the name passed to GetConfigData; inner dictionaries are created the
        /// first time they are requested.
        /// </summary>
        [UnityEngine.SerializeField]
        public Dictionary<string, Dictionary<string, TA_VenueConfigData>> VenueConfig = new Dictionary<string, Dictionary<string, TA_VenueConfigData>>();

        [UnityEngine.SerializeField]
        public bool FinishedFTE;

        /// <summary>
        /// Each name gets an empty scene entry, and a repeated name reuses the same key; a welcome
        /// entry is logged on every construction.
        /// </summary>
        public TA_ProjectItem(params string[] sceneNames)
        {
            if (sceneNames != null)
            {
                foreach (var name in sceneNames)
                {
                    this.Scenes[name] = new TA_SceneItem();
                }
            }
            
            EventLog log = new EventLog(EventLogType.Event_Welcome_ITEC, string.Empty, string.Empty, string.Empty);
            this.AddEventLog(log);
        }

        /// <summary>
        /// 得到工程文件路径
        /// </summary>
        /// <returns></returns>
        public string GetProjectFilePath()
        {
            return TA_FileStructure.GetProjectFilePath(this.ProjectPath);
        }

        /// <summary>
        /// 得到场景文件路径
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public string GetSceneFilePath(string name)
        {
            TA_SceneItem sceneItem = null;
            // An unknown scene gives an empty string; the stored path is relative, so ProjectPath
            // must already be set.
            if (this.Scenes.TryGetValue(name, out sceneItem))
            {
                return Path.Combine(this.ProjectPath, sceneItem.scenePath);
            }
            return string.Empty;
        }

        /// <summary>
        /// 通过场景名获取保存的数据
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Dictionary<string, TA_VenueConfigData> GetConfigData(string name)
        {
            Dictionary<string, TA_VenueConfigData> retV = null;
            // On the first request an empty dictionary is created and stored, so callers always
            // get a dictionary they can fill and Save will write.
            if (!this.VenueConfig.TryGetValue(name, out retV))
            {
                retV = new Dictionary<string, TA_VenueConfigData>();
                this.VenueConfig.Add(name, retV);
            }
            return retV;
        }

        /// <summary>
        /// 从文件加载工程信息
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static TA_ProjectItem LoadFromFile(string path)
        {
            string projectFilePath = TA_FileStructure.GetProjectFilePath(path);
            Debug.Log("LoadFromFile:" + projectFilePath);
            TA_ProjectItem item = null;
            // A path containing "://" is read through WWW, and the loop blocks until the request
            // completes; other paths are read from disk only if the file exists.
            if (projectFilePath.Contains("://"))
            {
                WWW www = new WWW(projectFilePath);
                while (!www.isDone)
                {

                }
                item = JsonConvert.DeserializeObject<TA_ProjectItem>(www.text);
            }
            else if (File.Exists(projectFilePath))
            {
                item = JsonConvert.DeserializeObject<TA_ProjectItem>(File.ReadAllText(projectFilePath));
            }
            

            // Null is returned when nothing was read. ProjectPath is set after parsing because it
            // is not serialized, and LoadScenes needs it to find the scene files.
            if (item != null)
            {
                item.ProjectPath = path;
                item.LoadScenes();
            }

            return item;
        }

        /// <summary>
        /// 创建新的工程
        /// </summary>
        /// <param name="path"></param>
        /// <param name="fileName"></param>
        public void Create(string path, string fileName)
        {
            this.ProjectName = fileName;
            this.ProjectPath = path;

            // Any existing folder at path is deleted with all of its contents before the new
            // project is written.
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
            Directory.CreateDirectory(path);
            Directory.CreateDirectory(Path.Combine(path, TA_FileStructure.ScenePath));

            foreach (var item in this.Scenes)
            {
                // Stored paths are relative; for example, scene "Main" becomes Scene/Main.tascene
                // joined with the platform's separator.
                item.Value.scenePath = TA_FileStructure.GetSceneFilePath(path, item.Key, true);
            }

            this.Save();
        }

        void LoadScenes()
        {
            foreach (var item in this.Scenes)
            {
                item.Value.LoadFromFile(this.ProjectPath);
            }
        }

        #region SceneNode

        public void SetSceneNode(string sceneName, string id, TA_SceneNode node)
        {
            TA_SceneItem sceneItem = null;
            Debug.Log(this.Scenes.TryGetValue(sceneName, out sceneItem));
            if (this.Scenes.TryGetValue(sceneName, out sceneItem))
            {
                sceneItem.SetSceneNode(id, node);
            }
            // After the node is stored, every node in that scene gets DefultLoadKey set to the id
            // just written; an unknown scene name stores nothing and changes nothing.
            List<TA_SceneNode> _lNodes = new List<TA_SceneNode>();
            if(sceneItem != null  && sceneItem.group.nodes != null)
            {
                foreach (KeyValuePair<string, TA_SceneNode> kvp in sceneItem.group.nodes)
                {
                    _lNodes.Add(kvp.Value);
                }
                for (int i = 0; i < _lNodes.Count; i++)
                {
                    _lNodes[i].DefultLoadKey = id;
                    Debug.Log(_lNodes[i].DefultLoadKey);
                }
            }
        }

        public TA_SceneNode GetSceneNode(string sceneName, string id)
        {
            TA_SceneItem sceneItem = null;
            if (this.Scenes.TryGetValue(sceneName, out sceneItem))
            {
                return sceneItem.GetSceneNode(id);
            }
            else
            {
                return null;
            }
        }

        #endregion

        public void AddEventLog(EventLog log)
        {
            if (log != null)
            {
                // The entry's time is reset to the moment it is added, replacing the constructor's
                // stamp; a null log is ignored.
                log.Time = DateTime.Now.ToFileTime();
                this.EventLogs.Add(log);
            }
        }

        /// <summary>
        /// Sorts oldest first and keeps the newest 100 entries.
        /// </summary>
        public void ManageEventLog()
        {
            this.EventLogs.Sort((EventLog e1, EventLog e2) =>
            {
                return e1.Time.CompareTo(e2.Time);
            });
            if (this.EventLogs.Count > 100)
            {
                // With 130 entries, RemoveRange(0, 30) drops the 30 oldest and leaves 100.
                this.EventLogs.RemoveRange(0, this.EventLogs.Count - 100);
            }
        }

        public void Save()
        {
            // A save event is logged only when a venue is current and it is not "Sandbox". The log
            // is trimmed after this, so the new entry counts toward the 100-entry limit.
            if (!string.IsNullOrEmpty(TA_EditorApplication.CurrentVenueName) && 
                !string.Equals(TA_EditorApplication.CurrentVenueName, "Sandbox"))
            {
                EventLog log = new EventLog(EventLogType.Event_Save, TA_EditorApplication.CurrentVenueName, string.Empty, string.Empty);
                this.AddEventLog(log);
            }
            SavedTime = DateTime.Now.ToFileTime();
            this.ManageEventLog();
            // The project file is written before the scene files. A scene with no loaded or set
            // group is not written, so any existing file for it stays as it is.
            File.WriteAllText(this.GetProjectFilePath(), JsonConvert.SerializeObject(this));
            foreach (var item in this.Scenes)
            {
                if (item.Value != null && item.Value.group != null)
                {
                    string data = JsonConvert.SerializeObject(item.Value.group, Formatting.Indented, TA_Serialization.ConverterSettings);
                    UnityEngine.Debug.Log(data);
                    File.WriteAllText(Path.Combine(this.ProjectPath, item.Value.scenePath), data);
                }
            }
            // Undo history is cleared after every save.
            TA_EditorUndo.Purge();
        }
    }
}
