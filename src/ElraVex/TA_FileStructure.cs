using UnityEngine;
using System.IO;
using ElraVex;

namespace ElraVex
{
    /// <summary>
    /// 表示ElraVex工程文件结构信息
    /// </summary>
    public static class TA_FileStructure
    {
        /// <summary>
        /// 工程文件名
        /// </summary>
        public const string ProjectName = "proj.taproj";

        /// <summary>
        /// 场景目录
        /// </summary>
        public const string ScenePath = "Scene";

        /// <summary>
        /// Scene files are stored as Scene/&lt;name&gt;.tascene under the project folder.
        /// </summary>
        public const string SceneFileSuffix = ".tascene";

        /// <summary>
        /// 得到工程文件路径
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string GetProjectFilePath(string path)
        {
            return Path.Combine(path, ProjectName);
        }

        /// <summary>
        /// 得到场景文件路径
        /// </summary>
        /// <param name="path"></param>
        /// <param name="fileName"></param>
        /// <param name="isRelative">是否返回相对路径</param>
        /// <returns></returns>
        public static string GetSceneFilePath(string path, string fileName, bool isRelative)
        {
            // The relative form is what the project file stores; it is joined to ProjectPath when
            // loading.
            if (isRelative)
            {
                return Path.Combine(ScenePath, fileName + SceneFileSuffix);
            }
            else
            {
                return Path.Combine(Path.Combine(path, ScenePath), fileName + SceneFileSuffix);
            }
        }

    }
}
