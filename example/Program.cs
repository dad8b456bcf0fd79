using System;
using System.IO;
using tactical.persistentstorage;
using tactical.storeandaccount;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host's part: points persistentDataPath at a data folder, sets the platform, registers the
/// scenes, loads the first scene of the build and steps frames until the main menu is up.
/// Usage: example [data folder] [--platform Android]
/// </summary>
public static class Program
{
	private const int MaxFrames = 60 * 120;

	public static int Main(string[] args)
	{
		string dataFolder = null;
		RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--platform" && i + 1 < args.Length)
				platform = Enum.Parse<RuntimePlatform>(args[++i], true);
			else if (dataFolder == null)
				dataFolder = args[i];
		}
		dataFolder = Path.GetFullPath(dataFolder ?? Path.Combine(AppContext.BaseDirectory, "data"));
		Directory.CreateDirectory(dataFolder);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataFolder);
		if (Environment.GetEnvironmentVariable("WAR_EFFORT_SERVER") == null)
			Environment.SetEnvironmentVariable("WAR_EFFORT_SERVER", "127.0.0.1");
		EngineHost.SetPlatform(platform);

		Scenes.RegisterAll();
		string firstScene = Resources.Load<TextAsset>("SceneData").text.Split('\n')[0].Trim();
		EngineHost.LoadFirstScene(firstScene);

		int frame = 0;
		while (!StartUpDone() && frame < MaxFrames)
		{
			EngineHost.Step(1f / 60f);
			frame++;
		}
		// One more frame so the main menu's scripts have started.
		EngineHost.Step(1f / 60f);
		EngineHost.Quit();

		bool done = StartUpDone();
		Console.WriteLine(done
			? "Host: MainMenu loaded after " + frame + " frames"
			: "Host: MainMenu not reached after " + frame + " frames");
		return done ? 0 : 1;
	}

	// The main menu is the active scene and nothing is loading any more.
	private static bool StartUpDone()
	{
		return SceneManager.GetActiveScene().name == "MainMenu"
			&& UnityEngine.Object.FindObjectOfType<MainMenuLoader>() == null
			&& StorageManager.Instance != null
			&& !StorageManager.LoadInProgress;
	}
}
