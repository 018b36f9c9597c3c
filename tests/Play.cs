/*
 * Every test starts from Play.Launch, which resets the host and gives it a new temporary prefs
 * folder. It then seeds it, starts the program and runs half a second. The assembly attribute runs
 * tests one at a time, because the host, prefs and culture are shared by all of them.
 */
using System.IO;
using UnityEngine;
using UnityStandIn;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Starts the program's scenes on the engine stand-in, as the example does, with fresh prefs.
static class Play
{
    public static void Launch(int seed = 1)
    {
        Host.Reset();
        Host.PrefsFolder = Path.Combine(Path.GetTempPath(), "grid-runner-tests", Path.GetRandomFileName());
        // A fixed seed, 1 unless given, makes the generated map and random rewards repeat from run
        // to run.
        Host.Seed(seed);
        Program.Start();
        Host.Run(0.5f);
    }

    /// <summary>
    /// MainScript is looked up on every call, because scene loads replace the camera.
    /// </summary>
    public static MainScript Main { get { return Camera.main.GetComponent<MainScript>(); } }

    public static GameObject Find(string name)
    {
        // Returns the first active object with that name and skips inactive pool copies that have
        // the same name.
        foreach (GameObject go in Host.Objects) if (go.name == name && go.activeInHierarchy) return go;
        return null;
    }

    public static string Text(string name)
    {
        GameObject go = Find(name);
        if (go == null) return null;
        UILabel label = go.GetComponent<UILabel>();
        // A UILabel's text is used when present; otherwise the object's UI Text is read.
        return label != null ? label.text : go.GetComponent<UnityEngine.UI.Text>().text;
    }
}
