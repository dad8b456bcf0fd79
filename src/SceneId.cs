using UnityEngine;

public class SceneId : MonoBehaviour 
{
	/// <summary>
	/// Scene names in build order, read once from the SceneData text resource.
	/// </summary>
	private static string [] scenes = null;
	private static bool isInitialized = false;

	private static void Initialize()
	{
		// Set before reading so a failed read is not retried; scenes then stays null.
		isInitialized = true;
		if(!ReadFromFile())
		{
			Debug.LogError("New scene link data must be generated");
			return;
		}
	}
	
	private static bool ReadFromFile()
	{
		TextAsset newText = Resources.Load("SceneData") as TextAsset;
		if(newText == null)
		{
			return false;
		}
		string [] lines = newText.text.Split(new char[]{'\n'});
		// The last split entry is dropped, as the file ends with a newline. "A\nB\n" gives
		// ["A","B"].
		scenes = new string[lines.Length-1];
		for (int i = 0; i < lines.Length-1; i++)
		{
			// Strips carriage returns so files with CRLF line endings still match names.
			scenes[i] = lines[i].Replace("\r", string.Empty);
		}
		return true;
	}


	/// <summary>
	/// Will return the id for the scene in the Build Settings 
	/// </summary>
	/// <returns>The id for scene.</returns>
	/// <param name="name">Name.</param>
	public static int GetIdForScene(string name)
	{
		if(isInitialized == false)
		{
			Initialize();
		}
		
		for(int i=0; i<scenes.Length; i++)
		{
			if(scenes[i].Equals(name))
			{
				return i;
			}
		}
		
		return -1;	
	}

	/// <summary>
	/// Gets the scene count.
	/// </summary>
	/// <returns>The scene count.</returns>
	public static int GetSceneCount()
	{
		if(isInitialized == false)
		{
			Initialize();
		}

		return scenes.Length;
	}
}
