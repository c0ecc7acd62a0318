/*
 * Loads key=value text for one of two languages and serves lookups by key. Awake picks the
 * language from a saved preference or the system language. Init reduces that choice to Chinese or
 * English, then fills a dictionary from the text resource of that name. SaveLocalLanguage stores a
 * new choice, rebuilds the dictionary and refreshes the text components under two UI roots.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using ElraVex.UI;

namespace ElraVex
{
    public class TA_LocalizationManager : TA_MonoBehaviourSingleton<TA_LocalizationManager>
    {
        public const string LOCAL_LANGUAGE = "";

        private const string m_chinese = "Chinese";

        private const string m_english = "English";

        /// <summary>
        /// Also used as the Resources asset name that Init loads.
        /// </summary>
        public static string Chinese
        {
            get { return m_chinese; }
        }

        public static string English
        {
            get { return m_english; }
        }

        public override bool CustomDontDestroyOnLoad
        {
            get { return true; }
        }

        /// <summary>
        /// After Init this is always Chinese or English, whatever value was saved or reported by
        /// the system.
        /// </summary>
        public string curLang;

        private Dictionary<string, string> m_localizationDic = new Dictionary<string, string>();

        protected override void Awake()
        {
            base.Awake();
            // A saved preference takes priority over the system language.
            if(!string.IsNullOrEmpty(PlayerPrefs.GetString(LOCAL_LANGUAGE)))
            {
                curLang = PlayerPrefs.GetString(LOCAL_LANGUAGE);
            }else
            {
                curLang = Application.systemLanguage.ToString();
            }
            
            Init(curLang);
            Debug.Log(curLang);
        }

        void Start()
        {
        }

        /// <summary>
        /// A null or empty key gives an empty result; a key that is not found gives null, because
        /// Dictionary.TryGetValue writes the default value on a miss.
        /// </summary>
        public bool TryGetString(string key, out string res)
        {
            res = string.Empty;
            if (string.IsNullOrEmpty(key))
            {
                return false;
            }
            if (m_localizationDic.TryGetValue(key, out res))
            {
                return true;
            }
            return false;
        }

        public string GetString(string key)
        {
            string v = string.Empty;
            if (TryGetString(key, out v))
            {
                return v;
            }
            // A missing key shows up as "@" plus the key, so "KEY_SAVE" with no entry displays
            // "@KEY_SAVE".
            return "@" + key;
        }

        void Init(string lang)
        {
            // Any of the three Chinese system languages maps to Chinese, and every other value
            // maps to English, so "French" loads the English asset.
            if (lang != SystemLanguage.Chinese.ToString() &&
                lang != SystemLanguage.ChineseTraditional.ToString() &&
                lang != SystemLanguage.ChineseSimplified.ToString())
            {
                lang = English;
                curLang = English;
            }else
            {
                lang = Chinese;
                curLang = Chinese;
            }

            TextAsset textAssets = Resources.Load<TextAsset>(lang);
            string totalString = textAssets.text;
            string[] strs = totalString.Split('\n');

            foreach (string str in strs)
            {
                string newStr = str.Trim();
                // Lines are trimmed first, so blank lines and lines starting with "//" are skipped
                // even when indented.
                if (string.IsNullOrEmpty(newStr) || newStr.StartsWith("//"))
                {
                    continue;
                }
                // Each entry is key=value split on the first '=', so a value may contain '='; a line
                // with no '=' leaves no value at index 1.
                string[] keyValues = newStr.Split(new[] { '=' }, 2);
                // When a key repeats, the first value is kept and each later one is logged.
                if (m_localizationDic.ContainsKey(keyValues[0]))
                {
                    Debug.LogErrorFormat("ConflictKey:[{0}]", keyValues[0]);
                    continue;
                }

                m_localizationDic.Add(keyValues[0], keyValues[1]);
            }
        }

        public string GetAnimName(string anim)
        {
            return GetString(TA_Helper.GetAnimNameKey(anim));
        }

        public void SaveLocalLanguage(string language)
        {
            PlayerPrefs.SetString(LOCAL_LANGUAGE, language);
            // The dictionary must be cleared first, because Init only adds entries and would log
            // every key as a conflict.
            m_localizationDic.Clear();
            curLang = language;
            Init(language);
            RefreshFindedLocalizationText(TA_WorldMapMenuUIManager.Instance.transform);
            RefreshFindedLocalizationText(ClientLoginManager.Instance.transform);
			// The log view is turned off and then on again, so components on it go through their
			// disable and enable steps again under the new language.
			TA_WorldMapMenuUIManager.Instance.EventLogView.gameObject.SetActive (false);
			TA_WorldMapMenuUIManager.Instance.EventLogView.gameObject.SetActive (true);
        }

        public void RefreshFindedLocalizationText(Transform rootTrans)
        {
            // Passing true includes inactive children, so hidden panels are also refreshed.
            TA_LocalizationText[] tats = rootTrans.GetComponentsInChildren<TA_LocalizationText>(true);
            for (int a = 0; a < tats.Length; ++a)
            {
                tats[a].RefreshText();
            }
        }

    }
}
