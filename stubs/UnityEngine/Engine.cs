// Stand-in for the rest of the Unity engine the game uses: time, input, logging, application and scenes,
// resources, player prefs, yield instructions, and rendering and sound parts that draw and play nothing
// but keep their state so a run or a test can read it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityStandIn;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        public static float deltaTime { get; internal set; }
        public static float time { get { return (float)now; } }
        public static float timeScale = 1f;
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Runtime.keys.Contains(key); }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Output(Convert.ToString(message, CultureInfo.InvariantCulture)); }
        public static void LogWarning(object message) { Host.Output("Warning: " + message); }
        public static void LogError(object message)
        {
            Host.Errors.Add(Convert.ToString(message));
            Host.Output("Error: " + message);
        }
    }

    public enum RuntimePlatform { WindowsEditor, Android }
    public enum SystemLanguage { English, Russian }

    public static class Application
    {
        /// <summary>
        /// These are plain settable fields starting at Android and English here, unlike Unity,
        /// where these read-only properties report the device the game runs on.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static int targetFrameRate = -1;
        public static string dataPath { get { return Host.DataPath; } }

        public static void LoadLevel(string name) { LoadLevel(Index(name)); }
        public static void LoadLevel(int index) { if (index >= 0) Runtime.loads.Add(new AsyncOperation { scene = index }); }

        // Loads at the end of a frame in which allowSceneActivation is true.
        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation { scene = Index(name) };
            if (op.scene >= 0) Runtime.loads.Add(op);
            return op;
        }

        static int Index(string name)
        {
            int index;
            if (Runtime.sceneIndex.TryGetValue(name, out index)) return index;
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return -1;
        }
    }

    public class YieldInstruction { }
    public class WaitForFixedUpdate : YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float due;
        internal bool done;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int scene;
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>
        /// The type argument is ignored, and only .xml or .txt files under Resources in the data
        /// folder are found, always as a TextAsset; Unity loads any asset kind and returns null
        /// when the asset is not of the asked type.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            foreach (string ext in new[] { ".xml", ".txt" })
            {
                string file = Path.Combine(Application.dataPath, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset { name = path, text = File.ReadAllText(file) };
            }
            return null;
        }
    }

    // Kept in a plain file in the host's prefs folder: a line a key, "key<TAB>i|s<TAB>value".
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string v = Uri.UnescapeDataString(p[2]);
                        values[Uri.UnescapeDataString(p[0])] = p[1] == "i" ? (object)int.Parse(v, CultureInfo.InvariantCulture) : v;
                    }
                return values;
            }
        }

        static string FilePath { get { return Path.Combine(Host.PrefsFolder, "playerprefs.txt"); } }
        internal static void Reload() { values = null; }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); }

        /// <summary>
        /// Only this call writes the file, so unsaved changes are lost when the run ends, whereas
        /// Unity also writes prefs on a normal application quit.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Host.PrefsFolder);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> p in Values)
            {
                string type = p.Value is int ? "i" : "s";
                lines.Add(Uri.EscapeDataString(p.Key) + "\t" + type + "\t" + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            }
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class QualitySettings
    {
        public static int level { get; private set; }
        public static void SetQualityLevel(int index) { level = index; }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader here, so an unknown name never yields null and two finds of
        /// one name are different objects; Unity returns null for a shader it can't find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = new Color(1, 1, 1, 1);
        public Material(Shader shader) { this.shader = shader; name = shader == null ? "Material" : shader.name; }
        public Material(Material source) { shader = source.shader; color = source.color; name = source.name + " (Instance)"; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [NonSerialized] bool own;

        // Reading material gives the renderer its own copy, as Unity does.
        public Material material
        {
            get
            {
                if (!own) sharedMaterial = sharedMaterial == null ? new Material(Shader.Find("Standard")) : new Material(sharedMaterial);
                own = true;
                return sharedMaterial;
            }
            set { sharedMaterial = value; own = false; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
    }

    public enum LightShadows { None, Hard, Soft }

    public class Light : Behaviour
    {
        public LightShadows shadows = LightShadows.None;
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool playOnAwake = true;
        [NonSerialized] float until = -1f;

        public bool isPlaying { get { return Time.time < until; } }
        /// <summary>
        /// Plays once for duration seconds of Time.time and then stops, with no looping, and
        /// IsAlive equals isPlaying; in Unity a looping system keeps playing and IsAlive stays true
        /// while particles remain.
        /// </summary>
        public void Play() { until = Time.time + duration; }
        public void Stop() { until = -1f; }
        public bool IsAlive() { return isPlaying; }
        internal override void Activated() { if (playOnAwake) Play(); }
    }

    public class Animator : Behaviour
    {
        public int rebinds { get; private set; }
        public void Rebind() { rebinds++; }
    }

    public class AudioClip : Object { }
    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot { get; private set; }
        public int oneShots { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, since no clip length is tracked, even with no clip;
        /// Unity's isPlaying turns false when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        internal override void Activated() { if (playOnAwake && clip != null) Play(); }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            lastOneShot = clip;
            oneShots++;
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class PropertyAttribute : Attribute { }

    public class RangeAttribute : PropertyAttribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}
