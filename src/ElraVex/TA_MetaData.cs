using System;
using System.Collections.Generic;
using UnityEngine;

namespace ElraVex
{
    /// <summary>
    /// Where a scene object came from: the kind of resource and its bundle name and path. Saved
    /// with the object's scene node.
    /// </summary>
    [Serializable]
    public class TA_MetaData
    {
        public AssetType AssetType;
        public TA_AssetBundlePath AssetBundlePath;
        public TA_ComponentDiff ComponentDiff = new TA_ComponentDiff();
    }

    /// <summary>
    /// Component states that differ from the loaded resource, put back onto a fresh instance of it.
    /// </summary>
    [Serializable]
    public class TA_ComponentDiff
    {
        public List<TA_ISerializable> Components = new List<TA_ISerializable>();

        public void ApplayPath(GameObject go)
        {
            foreach (TA_ISerializable saved in Components)
            {
                if (saved == null || saved.type == null)
                {
                    continue;
                }
                Component comp = go.GetComponent(saved.type);
                if (comp == null)
                {
                    comp = go.AddComponent(saved.type);
                }
                saved.ApplyProperties(comp);
            }
        }
    }
}
