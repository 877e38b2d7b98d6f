// Stand-in for the Unity engine (no registry serves it): the application, the device and the
// game's bundled resources, with only what the game's scripts, the example and the tests call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static string loadedLevelName { get; private set; } = string.Empty;

        // This machine has no internet, and no run may reach an outside address.
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.NotReachable;

        /// <summary>The scene becomes the loaded one; every object that DontDestroyOnLoad did not keep is destroyed.</summary>
        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
            foreach (GameObject go in GameObject.scene.Where(go => !Object.kept.Contains(go)).ToList())
            {
                Object.Destroy(go);
            }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static void DeleteAll()
        {
            ints.Clear();
        }
    }

    public static class Screen
    {
        public static int width { get { return 800; } }
        public static int height { get { return 480; } }
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>The game's bundled file of that name, from the Resources folder beside the program.</summary>
        public static T Load<T>(string path) where T : TextAsset, new()
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            string file = Directory.GetFiles(dir, path + ".*").FirstOrDefault();
            return file == null ? null : new T { text = File.ReadAllText(file) };
        }
    }

    /// <summary>Stands in for the device's Java plug-in: logs the call, and does nothing else.</summary>
    public class AndroidJavaClass : IDisposable
    {
        readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("AndroidJavaClass " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public void Dispose()
        {
        }
    }
}
