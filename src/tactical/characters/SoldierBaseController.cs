using UnityEngine;
using tactical.misc;

namespace tactical.characters
{
	/// <summary>
	/// Base controller of soldier characters; NavMeshNavigator walks it along its path. As the
	/// game's InteractiveObject it is told when it is shot at, for example by a DetectPlayerTrigger.
	/// </summary>
	public class SoldierBaseController : InteractiveObject
	{
		public override void IsShotAt(InteractiveObject interactiveObject, Vector3 dangerPosition)
		{
			Debug.Log(name + " is shot at from " + dangerPosition);
		}
	}
}
