// Stand-in for the UniShare plug-in (the device's screenshot and share sheet): logs what it would do and keeps a count.
using UnityEngine;

public class UniShare : MonoBehaviour
{
    public int actionCount;
    public string lastAction;

    public void TakeScreenshot()
    {
        Record("screenshot saved");
    }

    public void TakeScreenshotAndShare()
    {
        Record("screenshot shared");
    }

    private void Record(string action)
    {
        actionCount++;
        lastAction = action;
        Debug.Log("UniShare: " + action);
    }
}
