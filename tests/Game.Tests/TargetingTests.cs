/*
 * Checks, for every object type, the classification flags a soldier controller reports and the
 * priority the targeting code gives, one table row per type. The type is written into the
 * serialized field while the object is inactive, so the controller starts with it already set.
 */
using tactical.characters;
using tactical.misc;
using UnityEngine;
using Xunit;
using Type = tactical.misc.InteractiveObject.InteractiveObjectType;

namespace Game.Tests
{
	public class TargetingTests : TestHost
	{
		// The soldier is the game's InteractiveObject; its type is set as in the Inspector.
		[Theory]
		//                                   vehicle character drone generic danger civilian priority
		[InlineData(Type.UNKNOWN,            false, false, false, false, true,  false, 1000)]
		[InlineData(Type.PLAYER,             false, false, false, false, true,  false, 1000)]
		[InlineData(Type.TRUCK,              true,  false, false, false, false, false, 10)]
		[InlineData(Type.GUNSHIP,            true,  false, false, false, true,  false, 11)]
		[InlineData(Type.TANK,               true,  false, false, false, true,  false, 7)]
		[InlineData(Type.SOLDIER,            false, true,  false, false, true,  false, 2)]
		[InlineData(Type.SNIPER,             false, true,  false, false, true,  false, 3)]
		[InlineData(Type.BODYPART,           false, true,  false, false, true,  false, 2)]
		[InlineData(Type.JEEP,               true,  false, false, false, true,  false, 8)]
		[InlineData(Type.DRONE,              false, false, true,  false, true,  false, 9)]
		[InlineData(Type.DRONEWEAKSPOT,      false, false, true,  false, true,  false, 1000)]
		[InlineData(Type.SECRETDRONE,        false, false, true,  false, false, false, 9)]
		[InlineData(Type.CIVILIAN,           false, false, false, false, false, true,  5)]
		[InlineData(Type.DODGER,             false, true,  false, false, true,  false, 4)]
		[InlineData(Type.HEAVY,              false, true,  false, false, true,  false, 6)]
		[InlineData(Type.HEAVYSHIELD,        false, false, false, false, true,  false, 6)]
		[InlineData(Type.HELICOPTER,         true,  false, false, false, true,  false, 12)]
		[InlineData(Type.GENERIC,            false, false, false, true,  true,  false, 13)]
		public void ClassificationAndPriorityFollowTheType(Type type, bool vehicle, bool character, bool drone, bool generic, bool dangerous, bool civilian, int priority)
		{
			GameObject go = new GameObject("Target");
			go.SetActive(false);
			SoldierBaseController target = go.AddComponent<SoldierBaseController>();
			EngineHost.SetField(target, "objectType", type);
			go.SetActive(true);
			// One step lets the controller's startup run before its properties are read.
			EngineHost.Step();

			Assert.Equal(type, target.ObjectType);
			Assert.Equal(new[] { vehicle, character, drone, generic, dangerous, civilian },
				new[] { target.IsVehicle, target.IsCharacter, target.IsDrone, target.IsGeneric, target.IsDangerous, target.IsCivilian });
			Assert.Equal(priority, new TargetPriority().GetTargetPriority(target.ObjectType));
		}
	}
}
