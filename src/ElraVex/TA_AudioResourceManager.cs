/*
 * Keeps track of the audio that the editor can use and loads it as AudioClips. Imported files are
 * recorded in fileList, keyed by name, while ReloadAudioList copies the resource manager's audio
 * entries into three parallel lists. Import opens a file dialog, then OnOpen converts the chosen
 * file into the sound folder and records it. LoadAudioClip reads a clip back from that folder
 * (Raw) or from an asset bundle, and caches each clip it delivers. fileList stays null until Init
 * runs, so every member that reads it depends on Init having been called.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using ElraVex;
using System.Collections.Generic;
using System.IO;
using System;
namespace ElraVex
{
    class TA_AudioResourceManager : TA_Singleton<TA_AudioResourceManager>
    {
        private ImportResourceFileList fileList;

        /// <summary>
        /// Returns a new list on each read, so changes to it do not reach fileList.
        /// </summary>
        public List<TA_ExportToEditorResourceData> importedAudioData
        {
            get
            {
                return fileList.files.Values.ToList();
            }
        }

        public List<string> importedAudioNames
        {
            get
            {
                return fileList.files.Keys.ToList();
            }
        }

        /// <summary>
        /// 本地文件列表
        /// </summary>
        List<TA_ExportToEditorResourceData> audioList = new List<TA_ExportToEditorResourceData>();
        /// <summary>
        /// 本地文件列表Name
        /// </summary>
        List<string> audioNameList = new List<string>();
        /// <summary>
        /// 本地文件列表Name
        /// </summary>
        List<string> audioNameKeyList = new List<string>();

        /// <summary>
        /// load后保存为cacheAssetsList
        /// </summary>
        Dictionary<string, AudioClip> cachedAudios = new Dictionary<string, AudioClip>();

        protected override void Init()
        {
            fileList = ImportResourceFileList.Load("sound.json");
        }
        public List<string> AudioNameList
        {
            get
            {
                return audioNameList;
            }
        }
        public List<string> AudioNameKeyList
        {
            get
            {
                return audioNameKeyList;
            }
        }

        public void LoadAudioClip(string path)
        {
            AudioClip clip = new AudioClip();
        }

        System.Action m_importAction;

        public void ClearCache()
        {
            cachedAudios.Clear();
        }
        public void ReloadAudioList()
        {
            // Clearing m_importAction here means an import still waiting on the file dialog will
            // not call its callback.
            m_importAction = null;
            cachedAudios.Clear();
            audioList.Clear();
            audioNameList.Clear();
            audioNameKeyList.Clear();
            // The three lists are filled in the same order, so index i refers to the same resource
            // in each; with no ResourceArray they stay empty.
            var resourceArray = TA_Singleton<TA_ResourceManager>.Instance.ResourceArray;
            if (resourceArray != null)
            {
                foreach (var d in resourceArray.GetAudioResArray())
                {
                    audioList.Add(d);
                    audioNameList.Add(d.Name);
                    audioNameKeyList.Add(d.ShowNameKey);
                }
            }
        }
        public void LoadAudioClip(string path, AssetType assetType, System.Action<string, AudioClip> callback)
        {

            // The key joins the asset type and path, e.g. Raw with path drum gives "Raw/drum", so
            // the same name from the two sources is cached separately.
            string key = string.Format("{0}/{1}", assetType.ToString(), path);
            Debug.Log("audio clip : " + key);
            if (cachedAudios.ContainsKey(key))
            {
                // A cache hit calls back before LoadAudioClip returns.
                callback(path, cachedAudios[key]);
                return;
            }

            if (assetType == AssetType.Raw)
            {
                TA_ExportToEditorResourceData data = null;
                // A Raw path missing from fileList gets no callback at all, and neither does a
                // load whose clip comes back null.
                if (fileList.files.TryGetValue(path, out data))
                {
                    var audioPath = GetImportedAudioPath(path);

                    TA_Singleton<TA_ResourceManager>.Instance.LoadFromRawPath(audioPath, (www) =>
                    {
                        // VenueName holds the AudioType name that OnOpen stored, such as "WAV" for
                        // a converted MP3; Enum.Parse throws if it is not a valid name.
                        var clip = www.GetAudioClip(true, true, (AudioType)System.Enum.Parse(typeof(AudioType), data.VenueName));
                        if (clip != null)
                        {
                            cachedAudios[key] = clip;
                            callback(path, clip);
                        }

                    });
                }
            }
            else
            {
                TA_Singleton<TA_ResourceManager>.Instance.LoadFromStreamingAssetsPathAsync(path, path, (finalPath, name, type, ab) =>
                {
                    if (ab != null)
                    {
                        // Inside the bundle the asset is looked up by the lowercased path.
                        var audioClip = TA_Singleton<TA_ResourceManager>.Instance.Load(ab, path.ToLower(), typeof(AudioClip)) as AudioClip;
                        TA_MonoBehaviourSingleton<TA_ProjectManager>.Instance.StartCoroutine(LoadAudioClipInternal(audioClip, name, ab, (p, a) =>
                        {
                            // This branch passes the name reported by the bundle loader rather
                            // than path, unlike the cache-hit branch.
                            cachedAudios[key] = a;
                            callback(p, a);
                        }));
                    }
                });
            }



        }

        public TA_ExportToEditorResourceData GetImportedAudioData(string name)
        {
            TA_ExportToEditorResourceData d = null;
            fileList.files.TryGetValue(name, out d);
            return d;
        }

        /// <summary>
        /// OnOpen writes the file without an extension, so the path is just SoundPath joined with
        /// the name.
        /// </summary>
        public string GetImportedAudioPath(string name)
        {
            return Path.Combine(PathConfig.SoundPath, name);
        }

        IEnumerator LoadAudioClipInternal(AudioClip audioClip, string name, AssetBundle assetbundle, System.Action<string, AudioClip> callback)
        {
            if (audioClip != null)
            {
                // Waits one frame at a time while the clip data is loading. Unload(false) then
                // frees the bundle but keeps the loaded clip usable, and the callback fires only
                // if loading ended in Loaded.
                while (audioClip.loadState == AudioDataLoadState.Loading)
                {
                    yield return null;
                }
                assetbundle.Unload(false);
                if (audioClip.loadState == AudioDataLoadState.Loaded)
                {
                    callback(name, audioClip);
                }
            }
        }


        private void OnOpen(string path, string name)
        {
            // The name argument is replaced by the file name without its extension, e.g.
            // C:/music/drum.mp3 gives drum, which is also the destination file name; an entry with
            // that name is overwritten.
            name = Path.GetFileNameWithoutExtension(path);
            if (!Directory.Exists(PathConfig.SoundPath))
            {
                Directory.CreateDirectory(PathConfig.SoundPath);
            }
            AudioType type = AudioConverter.SaveToAudioClip(path, Path.Combine(PathConfig.SoundPath, name));

            if (type != AudioType.UNKNOWN)
            {
                TA_ExportToEditorResourceData data = new TA_ExportToEditorResourceData();
                data.Name = name;
                data.Type = "Audio";
                data.VenueName = type.ToString();
                data.assetType = AssetType.Raw.ToString();
                fileList.files[name] = data;
                fileList.Save();
                Debug.LogFormat("Path : [{0}], Name : [{1}]", path, name);
                if (m_importAction != null)
                {
                    m_importAction();
                }
            }
            // The import action runs at most once and is cleared even when the format was not
            // recognised.
            m_importAction = null;
        }
        public void Import(System.Action importAction)
        {
            m_importAction = importAction;
            // Cancelling the dialog also clears the pending action, so it never outlives one
            // dialog.
            TA_MonoBehaviourSingleton<TA_ProjectManager>.Instance.OpenLoadPanel(new[] { "*.ogg", "*.wav", "*.mp3" }, TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_IMPORT_AUDIO"), false, false, string.Empty, OnOpen, () => { m_importAction = null; });

        }
    }
}
