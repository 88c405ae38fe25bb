// Stand-in for the Unity engine (UnityEngine): Application (persistentDataPath, a settable platform,
// the system language, OpenURL recorded in openedUrls, Quit), RuntimePlatform, SystemLanguage, Screen
// (1080 x 1920) and SystemInfo.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public class Application
    {
        // Every address given to OpenURL, in order (not Unity API).
        public static readonly List<string> openedUrls = new List<string>();

        // The environment variable PERSISTENT_DATA_PATH, else a folder in the user's data folder.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TreeGame");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        public static string bundleIdentifier
        {
            // A fixed identifier, whereas Unity reports the built app's own identifier.
            get { return "com.example.treegame"; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                // Only nine languages are recognised from the current UI culture, and any other
                // gives Unknown, where Unity knows many more. For zh, a name such as zh-TW or
                // zh-Hant-HK counts as traditional and zh-CN as simplified.
                switch (culture.TwoLetterISOLanguageName)
                {
                    case "en":
                        return SystemLanguage.English;
                    case "ko":
                        return SystemLanguage.Korean;
                    case "ja":
                        return SystemLanguage.Japanese;
                    case "zh":
                        string n = culture.Name;
                        bool traditional = n.Contains("Hant") || n.EndsWith("TW") || n.EndsWith("HK") || n.EndsWith("MO");
                        return traditional ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                    case "pt":
                        return SystemLanguage.Portuguese;
                    case "es":
                        return SystemLanguage.Spanish;
                    case "id":
                        return SystemLanguage.Indonesian;
                    case "ru":
                        return SystemLanguage.Russian;
                    default:
                        return SystemLanguage.Unknown;
                }
            }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
            openedUrls.Add(url);
        }

        public static void Quit()
        {
            PlayerLoop.Quit();
        }

        internal static void Reset()
        {
            platform = RuntimePlatform.Android;
            targetFrameRate = -1;
            openedUrls.Clear();
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum SystemLanguage
    {
        ChineseSimplified,
        ChineseTraditional,
        English,
        Indonesian,
        Japanese,
        Korean,
        Portuguese,
        Russian,
        Spanish,
        Unknown
    }

    public class Screen
    {
        public static int width
        {
            // Fixed sizes whatever the window, whereas Unity reports the actual screen.
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }

    public class SystemInfo
    {
        // Stable for this machine and user: an MD5 of their names, as 32 hex digits.
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }
}
