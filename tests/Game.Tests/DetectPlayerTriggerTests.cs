/*
 * Checks that a DetectPlayerTrigger at z 10 fires once for a soldier walking into it, fires not at
 * all for a still crate beside it, and logs the trigger's position.
 */
using tactical.characters;
using tactical.triggers;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DetectPlayerTriggerTests : TestHost
	{
		[Fact]
		public void SoldierWalkingIntoTheTriggerIsShotAtFromItsPosition()
		{
			GameObject trigger = new GameObject("Trigger");
			trigger.transform.position = new Vector3(0, 0, 10);
			// The test expects DetectPlayerTrigger to supply the BoxCollider that is resized below
			// and to mark it as a trigger.
			trigger.AddComponent<DetectPlayerTrigger>();
			trigger.GetComponent<BoxCollider>().size = new Vector3(4, 4, 4);

			// A soldier walking forward at 5 m/s, and a plain box beside it.
			GameObject soldier = new GameObject("Soldier");
			soldier.AddComponent<BoxCollider>();
			soldier.AddComponent<SoldierBaseController>();
			soldier.AddComponent<MoveObject>();
			GameObject crate = new GameObject("Crate");
			crate.transform.position = new Vector3(1, 0, 10);
			crate.AddComponent<BoxCollider>();

			// The 4 m box spans z 8 to 12. The first 60 frames must not reach it, and the next 60
			// must; only one log line is allowed, so staying inside does not fire again.
			Steps(60);
			Assert.True(trigger.GetComponent<BoxCollider>().isTrigger);
			Assert.DoesNotContain("is shot at", Log.ToString());
			Steps(60);
			Assert.Single(Log.ToString().Split('\n'), line => line.Contains("is shot at"));
			Assert.Contains("Soldier is shot at from (0.0, 0.0, 10.0)", Log.ToString());
		}
	}
}
