// Stands in for the Unity engine: Debug, Application, PlayerPrefs and Resources, each in its
// plainest form (the console, printed URLs, a file of saved values, files beside the assembly).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Application
    {
        /// <summary>Prints the URL that the device would open.</summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }

    /// <summary>
    /// Saved values, kept in the file that the environment variable PLAYERPREFS_FILE names (by
    /// default playerprefs.txt in the working directory), one "key=type:value" a line.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string path;

        private static Dictionary<string, string> Values
        {
            get
            {
                string wanted = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";
                if (values == null || wanted != path)
                {
                    path = wanted;
                    values = new Dictionary<string, string>();
                    if (File.Exists(path))
                    {
                        foreach (string line in File.ReadAllLines(path))
                        {
                            int split = line.IndexOf('=');
                            if (split > 0)
                            {
                                values[line.Substring(0, split)] = line.Substring(split + 1);
                            }
                        }
                    }
                }
                return values;
            }
        }

        private static void Set(string key, string value)
        {
            Values[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in values)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            File.WriteAllLines(path, lines);
        }

        private static string Get(string key, string type)
        {
            string value;
            return Values.TryGetValue(key, out value) && value.StartsWith(type + ":") ? value.Substring(type.Length + 1) : null;
        }

        internal static void Reload()
        {
            values = null;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value = Get(key, "i");
            return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string value = Get(key, "f");
            return value == null ? defaultValue : float.Parse(value, CultureInfo.InvariantCulture);
        }

        public static void SetString(string key, string value)
        {
            // Line breaks in the value become spaces because each entry is one line of the file;
            // Unity keeps the string as given.
            Set(key, "s:" + value.Replace("\n", " "));
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, "s") ?? defaultValue;
        }

        /// <summary>
        /// Empty, as each Set already rewrites the file; Unity defers writing until Save or
        /// quitting.
        /// </summary>
        public static void Save()
        {
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>A file of the Resources folder beside the assembly, by the name given.</summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(Path.GetDirectoryName(typeof(Resources).Assembly.Location), "Resources", path);
            // The name must match the file exactly, extension included, and any file comes back as
            // a TextAsset; Unity takes the path without its extension and loads the asset as its
            // own type.
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }
}
