// Stand-in for UnityEngine's Application, PlayerPrefs, Screen and SystemInfo (engine not available here).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Application
    {
        // Set by Quit(); the host decides when to stop.
        public static bool QuitRequested { get; set; }

        // The last address given to OpenURL.
        public static string LastOpenedUrl { get; set; }

        // The folder named by PROGRAM_DATA, else ~/.program-data (created on demand).
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PROGRAM_DATA");
                if (string.IsNullOrEmpty(path))
                {
                    // Unity builds this path from the platform and the company and product names;
                    // this stub uses one folder shared by every program run under the same
                    // environment and then creates it.
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".program-data");
                }
                path = Path.GetFullPath(path).TrimEnd('/', '\\');
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        public static string dataPath
        {
            // Unity points this at the project's Assets folder or the player's data folder; this
            // stub uses the folder that holds the running program.
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
        }

        public static string temporaryCachePath
        {
            get
            {
                // Unity gives a cache folder for this application; this stub uses one fixed
                // subfolder of the system temp folder.
                string path = Path.Combine(Path.GetTempPath(), "program-cache");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string version
        {
            // Fixed here, unlike Unity, which returns the version set in the player settings.
            get { return "1.0.0"; }
        }

        public static string unityVersion
        {
            get { return "5.6.7f1"; }
        }

        public static bool isEditor
        {
            // Always false in this stub, whatever host runs it.
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        // Chinese for a Chinese user interface culture, else English.
        public static SystemLanguage systemLanguage
        {
            get
            {
                // Only Chinese or English come out here, while Unity reports many other languages.
                return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? SystemLanguage.Chinese : SystemLanguage.English;
            }
        }

        public static bool runInBackground { get; set; }

        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
            // Unity opens the address; this stub only records and logs it.
            LastOpenedUrl = url;
            Console.Error.WriteLine("OpenURL " + url);
        }

        // Asked before quitting; a handler that answers false cancels the quit.
        public static event Func<bool> wantsToQuit;

        public static void Quit()
        {
            foreach (Func<bool> handler in wantsToQuit?.GetInvocationList() ?? new Delegate[0])
            {
                if (!handler())
                {
                    return;
                }
            }
            // Unity would close the player here; this stub only sets a flag.
            QuitRequested = true;
            Console.Error.WriteLine("Quit");
        }

        internal static void Reset()
        {
            QuitRequested = false;
            wantsToQuit = null;
            LastOpenedUrl = null;
            targetFrameRate = -1;
            runInBackground = false;
        }
    }

    // Kept in PlayerPrefs.json in persistentDataPath; re-read when that folder changes.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_values;
        static string s_file;

        static Dictionary<string, object> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_values == null || file != s_file)
                {
                    s_file = file;
                    s_values = null;
                    if (File.Exists(file))
                    {
                        try
                        {
                            s_values = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file));
                        }
                        catch (JsonException e)
                        {
                            Debug.LogException(e);
                        }
                    }
                    s_values = s_values ?? new Dictionary<string, object>();
                }
                return s_values;
            }
        }

        public static void SetInt(string key, int value)
        {
            Set(key, (long)value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, (double)value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? string.Empty);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object v) && v is long l ? (int)l : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out object v) && v is double d ? (float)d : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                Save();
            }
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            Dictionary<string, object> values = Values;
            File.WriteAllText(s_file, JsonConvert.SerializeObject(values, Formatting.Indented));
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Each change is written to the file at once, whereas Unity writes preferences on Save
            // or at quit.
            Save();
        }

        internal static void Reset()
        {
            s_values = null;
            s_file = null;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;

        public static int height { get; private set; } = 1080;

        public static bool fullScreen { get; set; } = true;

        public static float dpi
        {
            get { return 96f; }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The new size takes effect at once here; in Unity it applies from a later frame.
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void Reset()
        {
            SetResolution(1920, 1080, true);
        }
    }

    public static class SystemInfo
    {
        // Stable per machine and user, like Unity's hashed hardware id.
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }

        public static string deviceName
        {
            get { return Environment.MachineName; }
        }

        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription; }
        }
    }
}
