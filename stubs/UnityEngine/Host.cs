// The host's side of the engine stand-in (not a Unity API): what Unity's player does around the scripts.
// It registers the scenes, starts one, steps the frame loop, presses keys, picks the prefs folder and seeds Random.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace UnityStandIn
{
    public static class Host
    {
        public const float Step = 0.02f;
        public static Action<string> Output = Console.WriteLine;
        public static readonly List<string> Errors = new List<string>();
        public static string DataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
        static string prefsFolder = Path.Combine(Path.GetTempPath(), "game-prefs");

        public static int scene { get; internal set; }

        public static string PrefsFolder
        {
            get { return prefsFolder; }
            set { prefsFolder = value; PlayerPrefs.Reload(); }
        }

        public static void RegisterScene(string name, int index, Action builder)
        {
            Runtime.sceneIndex[name] = index;
            Runtime.scenes[index] = builder;
        }

        // Clears every object and engine state, as a fresh start of the player.
        public static void Reset()
        {
            foreach (GameObject go in Runtime.objects.ToArray()) go.keep = false;
            Runtime.loads.Clear();
            Runtime.toDestroy.AddRange(Runtime.objects);
            Runtime.EndOfFrame();
            Runtime.routines.Clear();
            Runtime.invokes.Clear();
            Runtime.keys.Clear();
            Physics.Reset();
            Time.now = 0;
            Time.timeScale = 1f;
            AudioListener.pause = false;
            Social.Active = new SignInStandIn();
            Errors.Clear();
            PlayerPrefs.Reload();
        }

        public static void LoadScene(int index)
        {
            Runtime.LoadScene(index);
        }

        public static void Frame() { Runtime.Frame(Step); }

        // Runs the frame loop for that many seconds of frames (real frames, so a paused game still returns).
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Step); i++) Frame();
        }

        public static void PressKey(KeyCode key)
        {
            Runtime.keys.Add(key);
            Frame();
        }

        // The app goes to the background (Android's home key, or the end of a run): OnApplicationPause(true).
        public static void Pause()
        {
            foreach (MonoBehaviour b in Runtime.behaviours.ToArray())
                if (b.awoken && b.go.activeInHierarchy) Runtime.Send(b, "OnApplicationPause", true);
        }

        public static void Seed(int seed) { UnityEngine.Random.rng = new System.Random(seed); }

        // A prefab: a template object outside the scene, found by no search and run by no loop, that Instantiate copies.
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.prefab = true;
            return go;
        }

        public static GameObject[] Objects { get { return Runtime.objects.ToArray(); } }
    }
}
