// Stand-in for Unity's value types and static services: Vector3, Quaternion, Mathf, Random, Color, Time,
// Input, PlayerPrefs (a file under persistentDataPath), Application, Debug, JsonUtility, Resources (the
// copied Resources folder; art is a blank placeholder), ScreenCapture and SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);

        public override string ToString() => "(" + x + ", " + y + ", " + z + ")";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) =>
            From(System.Numerics.Quaternion.Slerp(To(a), To(b), Mathf.Clamp(t, 0, 1)));

        public static Quaternion LookRotation(Vector3 forward)
        {
            if (forward.magnitude < 1e-6f) return identity;
            var f = new System.Numerics.Vector3(-forward.x, -forward.y, -forward.z);
            var up = Math.Abs(forward.y) > 0.999f * forward.magnitude ? System.Numerics.Vector3.UnitZ : System.Numerics.Vector3.UnitY;
            return From(System.Numerics.Quaternion.CreateFromRotationMatrix(System.Numerics.Matrix4x4.CreateWorld(System.Numerics.Vector3.Zero, f, up)));
        }

        static System.Numerics.Quaternion To(Quaternion q) => new System.Numerics.Quaternion(q.x, q.y, q.z, q.w);
        static Quaternion From(System.Numerics.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
        public static int Clamp(int value, int min, int max) => Math.Min(Math.Max(value, min), max);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Ceil(float f) => (float)Math.Ceiling(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do
                {
                    v = new Vector3((float)random.NextDouble() * 2 - 1, (float)random.NextDouble() * 2 - 1, (float)random.NextDouble() * 2 - 1);
                }
                while (v.magnitude > 1);
                return v;
            }
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1);
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color yellow => new Color(1, 0.92f, 0.016f);

        public override string ToString() => string.Format("RGBA({0:0.00}, {1:0.00}, {2:0.00}, {3:0.00})", r, g, b, a);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;

        /// <summary>Scaled seconds since the start.</summary>
        internal static double clock;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        internal static Touch? touch;
        internal static KeyCode key;

        public static int touchCount => touch.HasValue ? 1 : 0;
        /// <summary>
        /// The index is ignored and the one held touch comes back for any index, where Unity
        /// returns the touch at that index.
        /// </summary>
        public static Touch GetTouch(int index) => touch.Value;
        public static bool GetKeyDown(KeyCode code) => code != KeyCode.None && key == code;
    }

    public static class Application
    {
        /// <summary>The folder of saved data: the PERSISTENT_DATA_PATH setting, else a folder of the user's.</summary>
        public static string persistentDataPath => Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") is string path && path != string.Empty
            ? path
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "cricket");

        /// <summary>
        /// Unity's Quit closes the player, but this one only sets Host.QuitRequested and logs.
        /// </summary>
        public static void Quit()
        {
            Host.QuitRequested = true;
            Debug.Log("Application.Quit");
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Values => values ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;

        /// <summary>
        /// Nothing reaches the file except through Save, whereas Unity also writes PlayerPrefs when
        /// the application quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        internal static void Reload() => values = null;
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Log(string.Empty + message);
        public static void LogWarning(object message) => Host.Log("Warning: " + message);
        public static void LogError(object message) => Host.Log("Error: " + message);
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json also writes public properties, which Unity's JsonUtility leaves out,
        /// and IncludeFields adds the public fields it does write.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> art = new Dictionary<string, Object>();

        /// <summary>A TextAsset is read from Resources/PATH.json beside the program; art is a blank placeholder named PATH.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } as T : null;
            }
            string key = typeof(T).Name + ":" + path;
            // Any path gives an asset here, one shared object per type and path, where Unity's
            // Load returns null for a path with no asset.
            if (!art.TryGetValue(key, out Object asset))
            {
                art[key] = asset = (Object)Activator.CreateInstance(typeof(T));
                asset.name = path;
            }
            return (T)asset;
        }
    }

    public static class ScreenCapture
    {
        /// <summary>Writes a blank 1x1 image.</summary>
        public static void CaptureScreenshot(string filename)
        {
            // The image is on disk when this returns, where Unity writes the screenshot only once
            // the frame has been rendered.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filename)));
            File.WriteAllBytes(filename, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC"));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Host.RequestScene(sceneName);
    }
}
