/*
 * Abstract base for objects that can be targeted, hit or shot at. It exposes inspector-set
 * transforms and a type tag, groups the tag into vehicle, character, drone and other categories,
 * and leaves the hit, damage and shot-at reactions as empty virtual hooks for subclasses to
 * override.
 */
using UnityEngine;

namespace tactical.misc {
	public abstract class InteractiveObject : MonoBehaviour {
		[SerializeField]
		private InteractiveObjectType objectType;
		public InteractiveObjectType ObjectType {
			get {
				return objectType;
			}
		}

		[SerializeField]
		private Transform attackTransform;
		public Transform AttackTransform {
			get {
				return attackTransform;
			}
		}

		[SerializeField]
		private Transform headTransform;
		public Transform HeadTransform {
			get {
				return headTransform;
			}
		}

		/// <summary>
		/// The range in which this object (weapon) can inform objects to its close proximity when it has been fired at
		/// </summary>
		public static float InformObjectsOnFiredAtRange {
			get {
				return informObjectsOnFiredAtRange;
			}
		}
		/// <summary>
		/// One value shared by every instance, with no setter, so it stays at 15 units.
		/// </summary>
		private static float informObjectsOnFiredAtRange = 15f;

		public bool IsAlive { get; set; }

		/// <summary>
		/// The category checks are independent of each other. PLAYER, UNKNOWN and HEAVYSHIELD fall
		/// in none of the vehicle, character or drone groups.
		/// </summary>
		public bool IsVehicle {
			get {
				return objectType == InteractiveObjectType.GUNSHIP || objectType == InteractiveObjectType.TANK || objectType == InteractiveObjectType.TRUCK || objectType == InteractiveObjectType.JEEP || objectType == InteractiveObjectType.HELICOPTER;
			}
		}

		public bool IsCharacter {
			get {
				return objectType == InteractiveObjectType.SNIPER || objectType == InteractiveObjectType.SOLDIER || objectType == InteractiveObjectType.DODGER || objectType == InteractiveObjectType.HEAVY || objectType == InteractiveObjectType.BODYPART;
			}
		}

		public bool IsDrone {
			get {
				return objectType == InteractiveObjectType.DRONE || objectType == InteractiveObjectType.DRONEWEAKSPOT || objectType == InteractiveObjectType.SECRETDRONE;
			}
		}

		public bool IsGeneric {
			get {
				return objectType == InteractiveObjectType.GENERIC;
			}
		}

		/// <summary>
		/// True for every type except CIVILIAN, TRUCK and SECRETDRONE, so UNKNOWN and PLAYER count
		/// as dangerous.
		/// </summary>
		public bool IsDangerous {
			get {
				return objectType != InteractiveObjectType.CIVILIAN && objectType != InteractiveObjectType.TRUCK && objectType != InteractiveObjectType.SECRETDRONE;
			}
		}

		public bool IsCivilian {
			get {
				return objectType == InteractiveObjectType.CIVILIAN;
			}
		}

		/// <summary>
		/// The default reactions do nothing; a subclass overrides the ones it needs.
		/// </summary>
		public virtual void IsHitBy( InteractiveObject interactiveObject, Ray trajectoryRay, Vector3 targetPos, float hitDamage ) {
		}

		public virtual void TakeDamage( float damage, Vector3 damageSource = new Vector3() ) {
		}

		public virtual void IsShotAt( InteractiveObject interactiveObject, Vector3 dangerPosition ) {
		}

		public enum InteractiveObjectType {
			UNKNOWN,
			PLAYER,
			TRUCK,
			GUNSHIP,
			TANK,
			SOLDIER,
			SNIPER,
			BODYPART,
			JEEP,
			DRONE,
			DRONEWEAKSPOT,
			SECRETDRONE,
			CIVILIAN,
			DODGER,
			HEAVY,
			HEAVYSHIELD,
			HELICOPTER,
			GENERIC
		}
	}
}
