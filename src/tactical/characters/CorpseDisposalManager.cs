using UnityEngine;

namespace tactical.characters
{
	/// <summary>
	/// Keeps the number of dead bodies in the level down; bodies beyond maxCorpseCount are
	/// removed. Wave levels lower the cap to 3.
	/// </summary>
	public class CorpseDisposalManager : MonoBehaviour
	{
		public int maxCorpseCount = 10;
	}
}
