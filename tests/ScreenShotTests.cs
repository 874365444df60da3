/*
 * Runs the game twice with screenshots on, both in one temporary working directory, and checks
 * where the numbered frames are written.
 */
using System.IO;
using Xunit;

public class ScreenShotTests
{
	[Fact]
	public void EachRunWritesNumberedFramesIntoANewFolder()
	{
		string dir = Directory.CreateTempSubdirectory().FullName;
		try
		{
			WebTests.RunGame("Menu --screenshots", "", "wait 1\n", dir);
			WebTests.RunGame("Menu --screenshots", "", "wait 1\n", dir);
			Assert.True(File.Exists(Path.Combine(dir, "ScreenshotFolder", "0001 shot.png")));
			Assert.Equal(50, Directory.GetFiles(Path.Combine(dir, "ScreenshotFolder")).Length);
			// The second run does not reuse the first folder; its frames go to a folder with 1
			// appended.
			Assert.True(File.Exists(Path.Combine(dir, "ScreenshotFolder1", "0049 shot.png")));
		}
		finally
		{
			Directory.Delete(dir, true);
		}
	}
}
