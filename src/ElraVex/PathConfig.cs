using UnityEngine;
using System.IO;
using ElraVex;

namespace ElraVex
{
    /// <summary>
    /// 路径表
    /// </summary>
    public static class PathConfig
    {
        /// <summary>
        /// 平台名
        /// </summary>
        public static string Platform
        {
            get
            {
                #if UNITY_EDITOR
                    return "Windows";
                #else
                    return "Windows";
                #endif
            }
        }

        /// <summary>
        /// 程序内部资源路径
        /// </summary>
        public static string StreamingAssets
        {
            get
            {
                return Path.Combine(Application.streamingAssetsPath, Platform);
            }
        }

        /// <summary>
        /// 外部环境声音目录
        /// </summary>
        public static string SoundPath
        {
            get
            {
                return Path.Combine(Application.persistentDataPath, "Sound");
            }
        }

        /// <summary>
        /// 外部模型目录
        /// </summary>
        public static string ModelPath
        {
            get
            {
                return Path.Combine(Application.persistentDataPath, "Model");
            }
        }

    }
}
