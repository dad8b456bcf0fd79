/*
 * Maps an object type to an integer priority taken from serializable per-type fields, so the
 * values can be tuned wherever the class is stored.
 */
using System;

namespace tactical.misc {
	[Serializable]
	public class TargetPriority {
		/// <summary>
		/// The defaults run from 2 to 13, one per type group, and their order decides how types
		/// rank against each other.
		/// </summary>
		public int soldierPriority = 2;
		public int sniperPriority = 3;
		public int dodgerPriority = 4;
		public int civilianPriority = 5;
		public int heavyPriority = 6;
		public int tankPriority = 7;
		public int jeepPriority = 8;
		public int dronePriority = 9;
		public int truckPriority = 10;
		public int gunshipPriority = 11;
		public int helicopterPriority = 12;
		public int genericPriority = 13;

		/// <summary>
		/// Types with no case, namely UNKNOWN, PLAYER and DRONEWEAKSPOT, get 1000, far outside the
		/// defaults. Some types share a field: BODYPART uses soldierPriority, SECRETDRONE uses
		/// dronePriority and HEAVYSHIELD uses heavyPriority, so changing one field moves both
		/// types.
		/// </summary>
		public int GetTargetPriority( InteractiveObject.InteractiveObjectType type ) {
			var priority = 1000;

			switch ( type ) {
				case InteractiveObject.InteractiveObjectType.TRUCK:
					priority = truckPriority;
					break;
				case InteractiveObject.InteractiveObjectType.GUNSHIP:
					priority = gunshipPriority;
					break;
				case InteractiveObject.InteractiveObjectType.TANK:
					priority = tankPriority;
					break;
				case InteractiveObject.InteractiveObjectType.HELICOPTER:
					priority = helicopterPriority;
					break;
				case InteractiveObject.InteractiveObjectType.SOLDIER:
					priority = soldierPriority;
					break;
				case InteractiveObject.InteractiveObjectType.SNIPER:
					priority = sniperPriority;
					break;
				case InteractiveObject.InteractiveObjectType.BODYPART:
					priority = soldierPriority; //fall back on soldier for a body-part
					break;
				case InteractiveObject.InteractiveObjectType.JEEP:
					priority = jeepPriority;
					break;
				case InteractiveObject.InteractiveObjectType.DRONE:
					priority = dronePriority;
					break;
				case InteractiveObject.InteractiveObjectType.SECRETDRONE:
					priority = dronePriority;
					break;
				case InteractiveObject.InteractiveObjectType.CIVILIAN:
					priority = civilianPriority;
					break;
				case InteractiveObject.InteractiveObjectType.DODGER:
					priority = dodgerPriority;
					break;
				case InteractiveObject.InteractiveObjectType.HEAVY:
					priority = heavyPriority;
					break;
				case InteractiveObject.InteractiveObjectType.HEAVYSHIELD:
					priority = heavyPriority;
					break;
				case InteractiveObject.InteractiveObjectType.GENERIC:
					priority = genericPriority;
					break;
			}
			return priority;
		}
	}
}
