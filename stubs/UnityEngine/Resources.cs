// Stand-in for UnityEngine.Resources (Unity engine API): loads files under <dataPath>/Resources as TextAssets (.txt/.xml/.json/.bytes) or prefabs (.prefab, JSON).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class Resources
	{
		private static readonly string[] s_TextExtensions = { ".txt", ".xml", ".json", ".bytes" };

		// A path loads once; later calls return the same asset.
		internal static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		// null when there is no such resource.
		public static Object Load(string path)
		{
			Object asset;
			if (s_Cache.TryGetValue(path, out asset) && asset)
				return asset;
			string file = Path.Combine(Application.dataPath, "Resources", path);
			asset = null;
			foreach (string extension in s_TextExtensions)
			{
				if (File.Exists(file + extension))
				{
					asset = new TextAsset(File.ReadAllText(file + extension));
					asset.name = Path.GetFileName(path);
					break;
				}
			}
			if (asset == null && File.Exists(file + ".prefab"))
				asset = Serialization.LoadPrefab(File.ReadAllText(file + ".prefab"), path);
			if (asset != null)
				s_Cache[path] = asset;
			return asset;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}
	}
}
