// Stand-in for Unity's runtime services the game calls: Debug (log to standard output),
// Application (persistentDataPath from the GAME_DATA_PATH environment variable), the old Input
// class's mouse position, Camera and Screen (an orthographic camera mapping screen to world),
// JsonUtility (public and [SerializeField] fields, handed on to System.Text.Json) and SceneManager.
using System;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);

        static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            Console.WriteLine(type switch { LogType.Log => text, LogType.Warning => "Warning: " + text, _ => "Error: " + text });
            Application.Logged(text, type);
        }
    }

    public static class Application
    {
        public static bool isPlaying => true;
        /// <summary>Raised for every Debug line, as the player's log callback.</summary>
        public static event Action<string, string, LogType> logMessageReceived;
        /// <summary>Raised by Quit: the host ends the run.</summary>
        public static event Action quitting;
        internal static void Logged(string text, LogType type) => logMessageReceived?.Invoke(text, "", type);

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ActionRPG");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit() => quitting?.Invoke();
    }

    public static class Resources
    {
        /// <summary>Every live object of the type, inactive ones included (the host finds UI pages with it).</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object =>
            System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OfType<T>(Engine.Objects));
    }

    public static class Input
    {
        /// <summary>The pointer in screen pixels; the host moves it.</summary>
        public static Vector3 mousePosition { get; set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    /// <summary>An orthographic 2D camera: orthographicSize is half the view's height in world units.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.Live<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 cam = transform.position;
            return new Vector3(cam.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                               cam.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, cam.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 cam = transform.position;
            return new Vector3(((p.x - cam.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
                               ((p.y - cam.y) / (2 * orthographicSize) + 0.5f) * Screen.height, p.z - cam.z);
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UnityFieldsOnly } },
        };
        static readonly JsonSerializerOptions pretty = new JsonSerializerOptions(options) { WriteIndented = true };

        /// <summary>As Unity: public fields and [SerializeField] private fields, no properties.</summary>
        static void UnityFieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            for (int i = info.Properties.Count - 1; i >= 0; i--)
                if (info.Properties[i].AttributeProvider is PropertyInfo) info.Properties.RemoveAt(i);
            foreach (FieldInfo f in info.Type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (!f.IsDefined(typeof(SerializeField))) continue;
                JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                p.Get = f.GetValue;
                p.Set = f.SetValue;
                info.Properties.Add(p);
            }
        }

        public static string ToJson(object obj, bool prettyPrint) =>
            obj is null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Loads the scene at the start of the next frame, as Unity's single-mode load.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };
    }
}
