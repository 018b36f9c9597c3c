// Stand-in for the UniShare plug-in (the device's screenshot and share sheet): logs what it would do.
using UnityEngine;

public class UniShare : MonoBehaviour
{
    public void TakeScreenshot()
    {
        Debug.Log("UniShare: screenshot saved");
    }

    public void TakeScreenshotAndShare()
    {
        Debug.Log("UniShare: screenshot shared");
    }
}
