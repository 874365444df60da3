using UnityEngine;

public class ScreenShot : MonoBehaviour
{
	public string folder = "ScreenshotFolder";
	public int frameRate = 30;
	private string realFolder = string.Empty;

	private void Start()
	{
		// Set the playback framerate (real time will not relate to game time after this).
		Time.captureFramerate = frameRate;
		realFolder = folder;
		int i = 1;
	
		while(System.IO.Directory.Exists(realFolder))
		{
			realFolder = folder + i;
			i ++;
		}

		// Create the folder
		System.IO.Directory.CreateDirectory(realFolder);
	}

	private void Update()
	{
		// Append filename to folder name (format is '0005 shot.png"')
		string name = string.Format("{0}/{1:D04} shot.png", realFolder, Time.frameCount );
	
		// Capture the screenshot to the specified file.
		Application.CaptureScreenshot(name);
	}
}
