/*
 * Keeps venue data in a singleton that survives scene loads. It holds two lists: static
 * per-TA_Venue data set in the inspector, and per-venue scene configs saved as indented JSON.
 * Awake builds the file path from Application.persistentDataPath, so file reads and writes rely on
 * Awake having run first. Static lookups match on VenueType, and a background lookup by id falls
 * back to the venue's default item. Adding a config appends it to the list and rewrites the whole
 * file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ElraVex
{
    [Serializable]
    //auto singleton
    //still manually add to scene, and do not destroy on load scene.
    public class TA_VenueConfig : TA_MonoBehaviourSingleton<TA_VenueConfig>
    {
        // venue config file name
        const string m_venueConfigName = "venue.config";

        [SerializeField]
        public List<TA_VenueStaticConfig> VenueStaticData = new List<TA_VenueStaticConfig>();
        [HideInInspector]
        [SerializeField]
        public List<TA_VenueConfigData> SceneConfigs = new List<TA_VenueConfigData>();

        private string m_filePath;

        public override bool CustomDontDestroyOnLoad
        {
            get { return true; }
        }
        protected override void Awake()
        {
            base.Awake();
            m_filePath = Path.Combine(Application.persistentDataPath, m_venueConfigName);
        }
        private List<TA_VenueConfigData> LoadFromFile()
        {
            // A missing file gives null rather than an empty list.
            if (File.Exists(m_filePath))
            {
                var jsonStr = File.ReadAllText(m_filePath);
                return JsonConvert.DeserializeObject<List<TA_VenueConfigData>>(jsonStr);
            }
            return null;
        }
        public void SaveToFile()
        {
            if (SceneConfigs != null)
            {
                // Each save overwrites the file with the full list, using
                // TA_Serialization.ConverterSettings.
                var jsonStr = JsonConvert.SerializeObject(SceneConfigs, Formatting.Indented, TA_Serialization.ConverterSettings);
                File.WriteAllText(m_filePath, jsonStr);
                print(SceneConfigs.GetHashCode());
            }
        }

        public TA_VenueConfigData GetVenueConfigDataByName(string venue)
        {
            if (SceneConfigs != null && SceneConfigs.Count > 0)
            {
                // The name match is exact and case-sensitive. Null entries are skipped, and if
                // names repeat, the first one added wins.
                return SceneConfigs.Where(x => x != null && string.Equals(x.VenueName, venue)).FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// venue static data
        /// </summary>
        /// <param name="venue"></param>
        /// <returns></returns>
        public TA_VenueSceneBgItem GetVenueDefaultSceneBgItemByName(TA_Venue venue)
        {
            if (VenueStaticData != null)
            {
                var venueStaticData = VenueStaticData.Find(x => x.VenueType == venue);
                if (venueStaticData != null && venueStaticData.VenueSceneBgItemList != null)
                {
                    // Gives the first item flagged IsDefault, or null when the venue is unknown or
                    // no item is flagged.
                    return venueStaticData.VenueSceneBgItemList.Find(x => x.IsDefault == true);
                }
            }
            return null;
        }

        /// <summary>
        /// venue static data
        /// </summary>
        /// <param name="venue"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public TA_VenueSceneBgItem GetVenueSceneBgItemById(TA_Venue venue, string id)
        {
            TA_VenueSceneBgItem venueSceneBgItem = null;
            if (VenueStaticData != null)
            {
                var venueStaticData = VenueStaticData.Find(x => x.VenueType == venue);
                if (venueStaticData != null && venueStaticData.VenueSceneBgItemList != null)
                {
                    venueSceneBgItem = venueStaticData.VenueSceneBgItemList.Find(x => x.SceneBgId == id);
                }
            }
            // An unmatched id or an unknown venue ends here, and this default lookup may itself
            // return null.
            if (venueSceneBgItem == null)
            {
                venueSceneBgItem = GetVenueDefaultSceneBgItemByName(venue);
            }

            return venueSceneBgItem;
        }

        /// <summary>
        /// venue static data
        /// </summary>
        /// <param name="venue"></param>
        /// <returns></returns>
        public TA_VenueStaticConfig GetVenueStaticData(TA_Venue venue)
        {
            if (VenueStaticData != null)
            {
                // Gives null when no entry has this VenueType, and the first entry if several do.
                return VenueStaticData.Find(x => x.VenueType == venue);
            }
            return null;
        }
        public void AddVenueConfig(TA_VenueConfigData config)
        {
            // Configs without a VenueName are dropped. Duplicate names are still added, but a
            // later duplicate is never returned by GetVenueConfigDataByName.
            if (config != null && !string.IsNullOrEmpty(config.VenueName))
            {
                SceneConfigs.Add(config);
                SaveToFile();
            }
        }
    }
}
