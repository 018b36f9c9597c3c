// The host's part: plays Unity's player. Registers the scenes, starts scene 0 and reads typed commands:
//   <object>.<method> [argument]   a tap on a button of the active object with that name
//   wait <seconds>                 runs the frame loop for that long
//   key <KeyCode>                  presses a key for one frame
//   show                           prints each active UILabel and UI Text
// End of input pauses the app (OnApplicationPause) and saves the prefs.
// Random is seeded from the first argument or GAME_SEED; the prefs folder is GAME_PREFS or a temp folder.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityStandIn;

public static class Program
{
    public static void Main(string[] args)
    {
        string seed = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SEED");
        if (!string.IsNullOrEmpty(seed)) Host.Seed(int.Parse(seed));
        Host.PrefsFolder = Environment.GetEnvironmentVariable("GAME_PREFS") ?? Path.Combine(Path.GetTempPath(), "grid-runner-prefs");
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            Command(line);
        }
        Host.Pause();
        PlayerPrefs.Save();
    }

    // Registers the three scenes and opens scene 0, as the player does at launch.
    public static void Start()
    {
        Scenes.Register();
        Host.LoadScene(0);
        Host.Frame();
    }

    public static void Command(string line)
    {
        string[] words = line.Split(new[] { ' ' }, 2);
        string arg = words.Length > 1 ? words[1].Trim() : null;
        try
        {
            if (words[0] == "wait") Host.Run(float.Parse(arg, CultureInfo.InvariantCulture));
            else if (words[0] == "key") Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg));
            else if (words[0] == "show") foreach (string text in Texts()) Console.WriteLine(text);
            else if (words[0].Contains(".")) Tap(words[0].Substring(0, words[0].LastIndexOf('.')), words[0].Substring(words[0].LastIndexOf('.') + 1), arg);
            else Console.WriteLine("unknown command: " + line);
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
        {
            Console.WriteLine("bad argument: " + line);
        }
    }

    // A tap: calls the method on the scripts of the active object with that name, then the frame goes on.
    public static bool Tap(string objectName, string method, string arg = null)
    {
        foreach (GameObject go in Host.Objects)
        {
            if (go.name != objectName || !go.activeInHierarchy) continue;
            foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
            {
                MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public);
                if (m == null || m.GetParameters().Length > 1) continue;
                ParameterInfo[] ps = m.GetParameters();
                object[] values = ps.Length == 0 ? new object[0]
                    : new[] { arg == null ? ps[0].DefaultValue : Convert.ChangeType(arg, ps[0].ParameterType, CultureInfo.InvariantCulture) };
                try { m.Invoke(script, values); }
                catch (TargetInvocationException e) { Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace); }
                Host.Frame();
                return true;
            }
        }
        Console.WriteLine("no active object '" + objectName + "' with a method " + method);
        return false;
    }

    public static string[] Texts()
    {
        System.Collections.Generic.List<string> texts = new System.Collections.Generic.List<string>();
        foreach (GameObject go in Host.Objects)
        {
            if (!go.activeInHierarchy) continue;
            UILabel label = go.GetComponent<UILabel>();
            if (label != null && label.enabled) texts.Add(go.name + ": " + label.text);
            UnityEngine.UI.Text text = go.GetComponent<UnityEngine.UI.Text>();
            if (text != null && text.enabled) texts.Add(go.name + ": " + text.text);
        }
        return texts.ToArray();
    }
}
