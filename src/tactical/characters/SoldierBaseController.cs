using UnityEngine;

namespace tactical.characters
{
	/// <summary>
	/// Base controller of soldier characters; NavMeshNavigator walks it along its path.
	/// </summary>
	public class SoldierBaseController : MonoBehaviour
	{
	}
}
