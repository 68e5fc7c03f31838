using System.IO;
using UnityEngine;

/// <summary>
/// Saves the screen to a file and hands the file on to the platform's share sheet.
/// </summary>
public class SaveScreenshot : MonoBehaviour
{
    public void shareScreenshot()
    {
        string path = Path.Combine(Application.persistentDataPath, "screenshot.png");
        ScreenCapture.CaptureScreenshot(path);
        NativeShare.Share(path);
    }
}
