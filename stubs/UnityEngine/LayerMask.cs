// Stand-in for UnityEngine.LayerMask (Unity engine API): layer names and bit masks from a fixed layer table.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		// The project's layers: Unity's built-in ones ("UI" is the one the game asks for by name).
		private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
		{
			{ "Default", 0 },
			{ "TransparentFX", 1 },
			{ "Ignore Raycast", 2 },
			{ "Water", 4 },
			{ "UI", 5 },
		};

		// Layer index of the name, -1 if the project has no such layer.
		public static int NameToLayer(string layerName)
		{
			int layer;
			return layerName != null && layers.TryGetValue(layerName, out layer) ? layer : -1;
		}

		// Mask with the bit of every named layer set; unknown names add nothing.
		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string name in layerNames)
			{
				int layer = NameToLayer(name);
				if (layer >= 0)
					mask |= 1 << layer;
			}
			return mask;
		}
	}
}
