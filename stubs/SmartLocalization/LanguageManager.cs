// Stand-in for SmartLocalization.LanguageManager (Smart Localization): texts from Resources "Language" (src/Resources/Language.txt), one key=value a line, "\n" in a value for a line break.
using System.Collections.Generic;
using UnityEngine;

namespace SmartLocalization
{
	public class LanguageManager
	{
		private static LanguageManager instance;

		private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

		public static LanguageManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new LanguageManager();
				}
				return instance;
			}
		}

		private LanguageManager()
		{
			TextAsset language = Resources.Load("Language") as TextAsset;
			foreach (string line in language.text.Split('\n'))
			{
				int separator = line.IndexOf('=');
				if (separator > 0)
				{
					texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).TrimEnd('\r').Replace("\\n", "\n");
				}
			}
		}

		// A key the file lacks comes back as itself.
		public string GetTextValue(string key)
		{
			string value;
			return texts.TryGetValue(key, out value) ? value : key;
		}
	}
}
