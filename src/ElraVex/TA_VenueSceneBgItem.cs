using System;
using ElraVex;
using UnityEngine;

namespace ElraVex
{
    /// <summary>
    /// 在静态配置文件里配置场景背景类型
    /// </summary>
    [Serializable]
    public class TA_VenueSceneBgItem
    {
        /// <summary>
        /// 实验室背景ID:流体、磁场、气压等等（用于存储）
        /// </summary>
        public string SceneBgId;

        /// <summary>
        /// 实验室背景名:流体、磁场、气压等等
        /// </summary>
        public string SceneBgNameKey;

        /// <summary>
        /// 场景背景缩略图 
        /// </summary>
        public string sceneBgThumbImgName;

        /// <summary>
        /// 场景Prefab名
        /// </summary>
        public string SceneBgPrefabName;

        /// <summary>
        /// 是否是默认背景
        /// </summary>
        public bool IsDefault;

        /// <summary>
        /// 该场景背景对应的风空
        /// </summary>
        public float fogDensity;

        /// <summary>
        /// Camera start position for this background.
        /// </summary>
        public Vector3 cameraPosConfig;
    }
}
