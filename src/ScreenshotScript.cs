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

        // The file name is the scene name plus a 12-hour "hh mm ss" time, built again for each
        // use, so a second crossing between the check and the capture can give different names.
        if (!File.Exists(Application.dataPath + "/Screenshots/" + SceneManager.GetActiveScene().name + System.DateTime.Now.ToString("hh mm ss") + ".png"))
        {
            // Written under the Assets folder in the editor; the Screenshots folder has to exist.
            Application.CaptureScreenshot(Application.dataPath + "/Screenshots/" + SceneManager.GetActiveScene().name + System.DateTime.Now.ToString("hh mm ss") + ".png", resolutionFactor);
            Debug.Log("Screenshot saved!  " + SceneManager.GetActiveScene().name + System.DateTime.Now.ToString("hh mm ss"));
        }
        else
        {
            Debug.Log("Skipped! Screenshot already exists : " + SceneManager.GetActiveScene().name + System.DateTime.Now.ToString("hh mm ss"));
        }
    }
}
