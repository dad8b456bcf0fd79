using UnityEngine;
using tactical.objects.weapons.RifleParts;

namespace tactical.objects.weapons
{
	/// <summary>
	/// The rifle the player currently holds.
	/// </summary>
	public class ActiveSniperRifle : Rifle
	{
		public static ActiveSniperRifle Instance { get; private set; }

		public Rifle.CameraMovementType movementType = Rifle.CameraMovementType.DEFAULT;

		[SerializeField]
		private RifleDesc rifleProperties = new RifleDesc();

		[SerializeField]
		private bool isInScope = false;

		/// <summary>
		/// True while the player looks through the scope.
		/// </summary>
		public bool IsInScope
		{
			get { return isInScope; }
		}

		public RifleDesc RifleProperties
		{
			get { return rifleProperties; }
		}

		void Awake()
		{
			Instance = this;
		}
	}
}
