/*
 * A platform moved by MoveObject, with a trigger box and one tracked rider, is stepped in 0.1 s
 * frames. The test checks that the rider is parented while inside the box and carried along, is
 * let go with the platform's velocity on leaving, and is not taken back afterwards.
 */
using tactical.misc;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MovingPlatformTests : TestHost
	{
		[Fact]
		public void RiderIsCarriedWhileInsideAndLeavesWithThePlatformVelocity()
		{
			// A platform driving forward at 5 m/s with a 4x2x4 trigger box; the rider waits 3 m ahead.
			GameObject platformObject = new GameObject("Platform");
			platformObject.SetActive(false);
			BoxCollider box = platformObject.AddComponent<BoxCollider>();
			box.size = new Vector3(4, 2, 4);
			box.isTrigger = true;
			MovingPlatform platform = platformObject.AddComponent<MovingPlatform>();
			platformObject.AddComponent<MoveObject>();

			GameObject riderObject = new GameObject("Rider");
			riderObject.transform.position = new Vector3(0, 0, 3);
			riderObject.SetActive(false);
			MovingPlatformAttached rider = riderObject.AddComponent<MovingPlatformAttached>();
			Rigidbody body = riderObject.AddComponent<Rigidbody>();
			EngineHost.SetField(rider, "movementRootTransform", riderObject.transform);
			riderObject.SetActive(true);

			EngineHost.SetField(platform, "movementRootTransform", platformObject.transform);
			EngineHost.SetField(platform, "attachedTrigger", box);
			EngineHost.SetField(platform, "trackedObjectsArray", new[] { rider });
			platformObject.SetActive(true);

			// The box reaches 2 m each way from the platform's centre, which moves 0.5 m per frame
			// at 5 m/s. After one frame the front edge is at 2.5 m, short of the rider at 3 m;
			// after four frames it is at 4 m.
			EngineHost.Step(0.1f);
			Assert.False(rider.IsAttached);
			Steps(3, 0.1f);
			Assert.True(rider.IsAttached);
			Assert.Same(platformObject.transform, riderObject.transform.parent);
			Assert.Contains("Attaching", Log.ToString());
			float z = riderObject.transform.position.z;
			Steps(4, 0.1f);
			// Four frames at 5 m/s carry the parented rider 2 m.
			Assert.Equal(z + 2f, riderObject.transform.position.z, 3);
			Assert.Equal(5f, platform.CurrentVelocity.z, 3);

			// The rider steps off the front: it is let go with the platform's velocity.
			riderObject.transform.position += new Vector3(0, 0, 3);
			EngineHost.Step(0.1f);
			Assert.False(rider.IsAttached);
			Assert.Null(riderObject.transform.parent);
			Assert.Equal(new Vector3(0, 0, 5), body.velocity);
			Assert.Contains("Detaching", Log.ToString());

			// Once let go, it never attaches again.
			riderObject.transform.position = platformObject.transform.position;
			Steps(2, 0.1f);
			Assert.False(rider.IsAttached);
		}
	}
}
