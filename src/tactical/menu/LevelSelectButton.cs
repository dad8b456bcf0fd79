using UnityEngine;

namespace tactical.menu
{
	/// <summary>
	/// Button for one level on the level-select screen. Carries the health of the level's
	/// enemies, which the difficulty text compares with the rifle's damage.
	/// </summary>
	public class LevelSelectButton : MonoBehaviour
	{
		[SerializeField] private float enemyHealth;

		public float EnemyHealth
		{
			get { return enemyHealth; }
		}
	}
}
