using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScreenshotScript : MonoBehaviour
{

    /// <summary>
    /// Passed to CaptureScreenshot as the size multiplier; 2 gives double resolution.
    /// </summary>
    public int resolutionFactor = 1;
	
	// Update is called once per frame
	void Update ()
    {
	}

    public void TakeScreenshot()
    {
        Debug.Log("About to take screenshot");

        // The file name is the scene name plus the date and 24-hour time, built once, so the
        // checked name is the one written.
        string fileName = SceneManager.GetActiveScene().name + System.DateTime.Now.ToString("yyyy MM dd HH mm ss");
        if (!File.Exists(Application.dataPath + "/Screenshots/" + fileName + ".png"))
        {
            // Written under the Assets folder in the editor; the Screenshots folder has to exist.
            Application.CaptureScreenshot(Application.dataPath + "/Screenshots/" + fileName + ".png", resolutionFactor);
            Debug.Log("Screenshot saved!  " + fileName);
        }
        else
        {
            Debug.Log("Skipped! Screenshot already exists : " + fileName);
        }
    }
}
