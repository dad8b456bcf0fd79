// Stand-in for UnityEngine.PlayerPrefs (Unity engine API): int and string preferences, saved on every change to one JSON file in persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		// key -> [kind ("int" or "string"), value]
		private static Dictionary<string, string[]> s_Values;

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key))
				Save();
		}

		// 0 when missing or not an int.
		public static int GetInt(string key)
		{
			string[] v;
			return Values.TryGetValue(key, out v) && v[0] == "int" ? int.Parse(v[1], CultureInfo.InvariantCulture) : 0;
		}

		// "" when missing or not a string.
		public static string GetString(string key)
		{
			string[] v;
			return Values.TryGetValue(key, out v) && v[0] == "string" ? v[1] : "";
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = new[] { "int", value.ToString(CultureInfo.InvariantCulture) };
			Save();
		}

		public static void SetString(string key, string value)
		{
			Values[key] = new[] { "string", value };
			Save();
		}

		private static Dictionary<string, string[]> Values
		{
			get
			{
				if (s_Values == null)
					Load();
				return s_Values;
			}
		}

		internal static void Load()
		{
			string path = FilePath;
			s_Values = File.Exists(path)
				? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path))
				: new Dictionary<string, string[]>();
		}

		private static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(s_Values));
		}
	}
}
