using UnityEngine;

namespace tactical.objects.weapons
{
	/// <summary>
	/// Every rifle asset of the game, in store order (GameObject "RifleSelection", or the
	/// "SniperRifleSelection" prefab).
	/// </summary>
	public class SniperRifleSelection : MonoBehaviour
	{
		public WeaponScriptableObject[] WeaponSelectionArray;

		/// <summary>
		/// The rifle with the given weaponID, null when there is none.
		/// </summary>
		public WeaponScriptableObject GetWeaponWithId(int id)
		{
			for (int i = 0; i < WeaponSelectionArray.Length; i++)
			{
				if (WeaponSelectionArray[i].weaponID == id)
				{
					return WeaponSelectionArray[i];
				}
			}
			Debug.LogError("RifleSelection: No weapon with id " + id);
			return null;
		}
	}
}
