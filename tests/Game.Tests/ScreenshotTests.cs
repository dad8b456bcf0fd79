/*
 * Takes two screenshots of one registered scene within the same second. It checks that the first
 * is written as a 1280×720 PNG named after the scene and timestamp, and that the second is
 * skipped. The screenshots folder is created if needed. Afterwards its Range files are deleted,
 * and the folder is removed when nothing else is left in it.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ScreenshotTests : TestHost
	{
		[Fact]
		public void ScreenshotIsSavedUnderTheSceneAndTimeThenSkipped()
		{
			string folder = Application.dataPath + "/Screenshots";
			Directory.CreateDirectory(folder);
			EngineHost.RegisterScene("Range", () => new GameObject("Camera").AddComponent<ScreenshotScript>());
			EngineHost.LoadFirstScene("Range");
			ScreenshotScript shot = UnityEngine.Object.FindObjectOfType<ScreenshotScript>();
			string name, log;
			try
			{
				// Both shots must fall in one second for the second to find the first.
				do
				{
					foreach (string file in Directory.GetFiles(folder, "Range*.png"))
						File.Delete(file);
					// Only log text written after this mark is checked, so earlier entries can't
					// satisfy the assertions.
					int mark = Log.GetStringBuilder().Length;
					name = "Range" + DateTime.Now.ToString("yyyy MM dd HH mm ss");
					shot.TakeScreenshot();
					shot.TakeScreenshot();
					log = Log.ToString().Substring(mark);
				} while (name != "Range" + DateTime.Now.ToString("yyyy MM dd HH mm ss"));

				Assert.Contains("Screenshot saved!  " + name, log);
				Assert.Contains("Skipped! Screenshot already exists : " + name, log);
				byte[] png = File.ReadAllBytes(folder + "/" + name + ".png");
				// Bytes 16 to 23 of a PNG hold the big-endian width and height; only the low two
				// bytes of each are read, which is enough for these sizes.
				Assert.Equal(1280, png[18] << 8 | png[19]);
				Assert.Equal(720, png[22] << 8 | png[23]);
				Assert.Single(Directory.GetFiles(folder, "Range*.png"));
			}
			finally
			{
				foreach (string file in Directory.GetFiles(folder, "Range*.png"))
					File.Delete(file);
				if (Directory.GetFileSystemEntries(folder).Length == 0)
					Directory.Delete(folder);
			}
		}
	}
}
