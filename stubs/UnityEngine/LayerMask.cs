// Stand-in for UnityEngine.LayerMask (Unity engine API): layer names and bit masks from a fixed layer table.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		// The project's layers by name: Unity's built-in "UI" is the one the game asks for.
		private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
		{
			{ "UI", 5 },
		};

		// Mask with the bit of every named layer set; unknown names add nothing.
		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string name in layerNames)
			{
				int layer;
				if (layers.TryGetValue(name, out layer))
					mask |= 1 << layer;
			}
			return mask;
		}
	}
}
