/*
 * Holds string constants for the folder and name of the editors-map prefab, plus an array of
 * editor GameObjects that Unity serializes but hides in the Inspector.
 */
using UnityEngine;
namespace ElraVex
{
    public class TA_EditorsMapStorage : MonoBehaviour
    {
        public const string EditorsMapPrefabPath = "/Prefabs/Editor/";
        public const string EditorsMapPrefabName = "ElraVex_EditorsMap";
        /// <summary>
        /// Resolves to "/Prefabs/Editor/ElraVex_EditorsMap", keeping the leading slash.
        /// </summary>
        public const string EditorsMapPrefabPathName = EditorsMapPrefabPath + EditorsMapPrefabName;

        [HideInInspector]
        public GameObject[] Editors;
    }
}
