/*
 * Each press of F saves a PNG under the data path's screenCapture folder, numbered from 0 on each
 * run.
 */
using UnityEngine;

public class screenCaptureScript : MonoBehaviour {
    private int screenshotName;

   
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.F))
        {
            ScreenCapture.CaptureScreenshot(Application.dataPath + "/screenCapture/" + screenshotName.ToString() + ".png");
            screenshotName++;
        }
	}
}
