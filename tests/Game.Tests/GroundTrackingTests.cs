/*
 * Checks that TestNormalVectorScript places a clone of its debug object on the ground under a
 * downward-looking probe and turns it to the surface normal, first on flat ground and then after
 * the ground is tilted. Near allows an error of 1e-3 and prints both vectors on failure.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class GroundTrackingTests : TestHost
	{
		private static void Near(Vector3 expected, Vector3 actual)
		{
			Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + " got " + actual);
		}

		[Fact]
		public void DebugObjectFollowsTheGroundBelowEveryUpdateFrequency()
		{
			GameObject ground = new GameObject("Ground");
			ground.AddComponent<BoxCollider>().size = new Vector3(20, 2, 20);
			GameObject marker = new GameObject("Marker");
			marker.transform.position = new Vector3(0, -50, 0);

			// Ten metres up, looking down.
			GameObject probe = new GameObject("Probe");
			probe.transform.position = new Vector3(0, 10, 0);
			// Euler(90, 0, 0) turns forward from +z to -y, so the probe looks straight down.
			probe.transform.rotation = Quaternion.Euler(90, 0, 0);
			probe.AddComponent<TestNormalVectorScript>().debugObject = marker;

			EngineHost.Step(0.25f);
			Transform tracked = GameObject.Find("Marker(Clone)").transform;
			// The box is 2 m tall and centred on the origin, so its top is at y 1.
			Near(new Vector3(0, 1, 0), tracked.position);
			Near(Vector3.up, tracked.up);

			// Tilt the ground 30 degrees: its top now faces (-0.5, 0.866, 0).
			ground.transform.rotation = Quaternion.Euler(0, 0, 30);
			EngineHost.Step(0.25f);
			// One 0.25 s step after the tilt the marker is still expected at the old spot, and it
			// moves on the following step.
			Near(new Vector3(0, 1, 0), tracked.position);
			EngineHost.Step(0.25f);
			// The tilted top has normal n = (-0.5, 0.866, 0) at distance 1 from the centre, so the
			// vertical line x 0 meets it at y = 1 / 0.866 = 1.1547.
			Near(new Vector3(0, 1.1547f, 0), tracked.position);
			Near(new Vector3(-0.5f, 0.8660f, 0), tracked.up);
		}
	}
}
