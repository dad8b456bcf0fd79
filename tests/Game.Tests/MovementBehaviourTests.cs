/*
 * Movement components get fresh GameObjects, serialized fields set through EngineHost.SetField,
 * and fixed-length EngineHost frames. Each test compares the transform with a position or angle
 * worked out by hand from those frames.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MovementBehaviourTests : TestHost
	{
		/// <summary>
		/// Unity holds back the start-up of a component added to an inactive object, so it first
		/// runs on SetActive(true), with the injected values already in place.
		/// </summary>
		private static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : MonoBehaviour
		{
			go.SetActive(false);
			T c = go.AddComponent<T>();
			foreach (var f in fields)
				EngineHost.SetField(c, f.field, f.value);
			go.SetActive(true);
			return c;
		}

		// Facing +x; six half-second frames, speed clamped to 0..5.
		[Theory]
		[InlineData(0f, 0f, 15f)]   // constant maxSpeed
		[InlineData(2f, 1f, 12f)]   // 2, 3, 4, 5, 5, 5 m/s
		[InlineData(-2f, 3f, 1.5f)] // 2, 1, 0, 0, 0, 0 m/s
		public void MoveObjectAcceleratesForwardUpToMaxSpeed(float acceleration, float startSpeed, float expectedX)
		{
			GameObject go = new GameObject("Mover");
			// A yaw of 90 degrees turns forward from +z to +x, so all travel lands on x and z
			// stays 0.
			go.transform.rotation = Quaternion.Euler(0, 90, 0);
			Add<MoveObject>(go, ("acceleration", acceleration), ("startSpeed", startSpeed));
			// Over six 0.5 s frames, x sums each frame's speed times 0.5; for example, 0.5 ×
			// (2+3+4+5+5+5) = 12.
			Steps(6, 0.5f);
			Assert.Equal(expectedX, go.transform.position.x, 3);
			Assert.Equal(0f, go.transform.position.z, 3);
		}

		[Fact]
		public void RotateobjectSpinsAtSpeedFromARandomYaw()
		{
			Rotateobject a = Add<Rotateobject>(new GameObject("A"), ("speed", 90f));
			Rotateobject b = Add<Rotateobject>(new GameObject("B"), ("speed", 90f));
			EngineHost.Step(0.25f);
			float start = a.transform.eulerAngles.y;
			Assert.NotEqual(start, b.transform.eulerAngles.y, 2);
			Steps(3, 0.25f);
			// Three 0.25 s frames at 90 degrees per second give 67.5 degrees; the double modulo
			// folds the difference into 0..360 even when the yaw wraps past 360.
			Assert.Equal(67.5f, ((a.transform.eulerAngles.y - start) % 360f + 360f) % 360f, 2);
		}

		[Fact]
		public void OscillateObjectSwingsBetweenFromAndToOnManualUpdate()
		{
			OscillateObject swing = new GameObject("Swing").AddComponent<OscillateObject>();
			float[] angles = new float[5];
			for (int i = 0; i < angles.Length; i++)
			{
				EngineHost.Step(0.25f);
				swing.ManualUpdate();
				angles[i] = swing.transform.eulerAngles.z;
			}
			// The quarter-second samples trace one swing of 45 degrees each way around 180;
			// FloatNear allows 0.01 of rounding.
			Assert.Equal(new[] { 180f, 225f, 180f, 135f, 180f }, angles, new FloatNear());
			EngineHost.Step(0.25f);
			Assert.Equal(180f, swing.transform.eulerAngles.z, 2); // no ManualUpdate, no change
		}

		// The target is at (3,10,10) seen around y, x or z: one component of the direction is dropped.
		[Theory]
		[InlineData("ROTATE_Y", 3f, 0f, 10f)]
		[InlineData("ROTATE_X", 0f, 10f, 10f)]
		[InlineData("ROTATE_Z", 3f, 10f, 0f)]
		public void LookAtObjectTurnsTowardsItsTargetAroundOneAxis(string axis, float x, float y, float z)
		{
			Transform target = new GameObject("Target").transform;
			target.position = new Vector3(3, 10, 10);
			GameObject go = new GameObject("Turret");
			Add<LookAtObject>(go, ("lookAtTransform", target), ("rotateAroundAxis", axis));
			Vector3 wanted = new Vector3(x, y, z).normalized;
			float before = Vector3.Angle(go.transform.forward, wanted);
			EngineHost.Step(0.5f);
			float after = Vector3.Angle(go.transform.forward, wanted);
			// The first half-second must close at least 1 degree yet leave at least 1, so the turn
			// is gradual; 60 more 0.1 s frames must then finish within 0.5 degrees.
			Assert.InRange(after, 1f, before - 1f);
			Steps(60, 0.1f);
			Assert.True(Vector3.Angle(go.transform.forward, wanted) < 0.5f);
		}

		private class FloatNear : System.Collections.Generic.IEqualityComparer<float>
		{
			public bool Equals(float a, float b) { return System.Math.Abs(a - b) < 0.01f; }
			public int GetHashCode(float f) { return 0; }
		}
	}
}
