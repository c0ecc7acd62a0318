/*
 * Holds a scene's nodes by id. TA_SceneNodeGroup is the part written to a scene file, and
 * TA_SceneItem pairs it with the file's relative path. Both create their container on the first
 * SetSceneNode and return null from GetSceneNode when nothing is stored.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using ElraVex;

namespace ElraVex
{
    /// <summary>
    /// 节点集合
    /// </summary>
    [System.Serializable]
    public class TA_SceneNodeGroup
    {
        [UnityEngine.SerializeField]
        public Dictionary<string, TA_SceneNode> nodes;

        #region methods

        public void SetSceneNode(string id, TA_SceneNode node)
        {
            if (this.nodes == null)
            {
                this.nodes = new Dictionary<string, TA_SceneNode>();
            }
            // Setting an id that already exists replaces its node.
            this.nodes[id] = node;
        }

        public TA_SceneNode GetSceneNode(string id)
        {
            TA_SceneNode node = null;
            if (this.nodes != null)
            {
                this.nodes.TryGetValue(id, out node);
            }
            return node;
        }

        #endregion
    }

    [System.Serializable]
    public class TA_SceneItem
    {
        [UnityEngine.SerializeField]
        public string scenePath;

        /// <summary>
        /// Filled only by LoadFromFile or SetSceneNode.
        /// </summary>
        public TA_SceneNodeGroup group { get; private set; }

        public void SetSceneNode(string id, TA_SceneNode node)
        {
            if (this.group == null)
            {
                this.group = new TA_SceneNodeGroup();
            }
            this.group.SetSceneNode(id, node);
        }

        public TA_SceneNode GetSceneNode(string id)
        {
            if (this.group == null)
            {
                return null;
            }
            return this.group.GetSceneNode(id);
        }

        public void LoadFromFile(string projectPath)
        {
            // The group is cleared first, so a missing path or file leaves the scene empty instead
            // of keeping earlier nodes.
            this.group = null;
            if (!string.IsNullOrEmpty(this.scenePath))
            {
                // Backslashes are turned into forward slashes before combining, so a path stored
                // with backslashes still resolves where '/' is the separator.
                this.scenePath = this.scenePath.Replace("\\", "/");
                string projSceneFilePath = System.IO.Path.Combine(projectPath, this.scenePath);
                if (System.IO.File.Exists(projSceneFilePath))
                {
                    this.group = JsonConvert.DeserializeObject<TA_SceneNodeGroup>(System.IO.File.ReadAllText(projSceneFilePath), TA_Serialization.ConverterSettings);
                }
            }
        }
    }
}
