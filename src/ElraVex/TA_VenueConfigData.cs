/*
 * Per-venue settings saved with a project: the venue name, the chosen background item, fog density
 * and camera movement, with defaults of 0.01 fog, a movable camera and speed 15.
 */
using System;
using ElraVex;
using UnityEngine;

namespace ElraVex
{
    /// <summary>
    /// 差异化展区配置
    /// </summary>
    [Serializable]
    public class TA_VenueConfigData
    {
        public string VenueName;
        public TA_VenueSceneBgItem BgItem;
        public float FogDensity;
        public bool CameraMovable = true;
        public float CameraMoveSpeed = 15f;

        /// <summary>
        /// Deserialized instances start from these same defaults before the stored values are
        /// applied.
        /// </summary>
        public TA_VenueConfigData()
        {
            FogDensity = 0.01f;
            CameraMovable = true;
            CameraMoveSpeed = 15f;
        }

        public TA_VenueConfigData(string venueName, TA_VenueSceneBgItem scBgItem)
        {
            FogDensity = 0.01f;
            CameraMovable = true;
            CameraMoveSpeed = 15f;
            this.BgItem = scBgItem;
            this.VenueName = venueName;
        }

        /// <summary>
        /// Returns null when no background is chosen, so callers must handle a missing prefab name.
        /// </summary>
        public string GetSceneBgPrefabName()
        {
            if(BgItem != null)
                return BgItem.SceneBgPrefabName;
            return null;
        }
    }
}
