/*
 * Checks MathHelpers against worked cases. The cases cover the closest point on a line or clamped
 * segment, a smooth rise-and-fall curve, and inside tests and closest points for a rotated box
 * collider. They also cover a ray against that collider and wrapping angles into 0..360. The box
 * is turned 90° about y, so its local axes differ from the world axes; results are correct only if
 * rotation, centre and scale are all applied.
 */
using tactical.misc;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MathHelpersTests : TestHost
	{
		// A box at (10,0,0) turned 90 degrees about y: its local x runs along world -z, local z along world x.
		private static BoxCollider Box(Vector3 size, Vector3 scale)
		{
			GameObject go = new GameObject("Box");
			go.transform.position = new Vector3(10, 0, 0);
			go.transform.rotation = Quaternion.Euler(0, 90, 0);
			go.transform.localScale = scale;
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = size;
			return box;
		}

		private static void Near(Vector3 expected, Vector3 actual)
		{
			Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + " got " + actual);
		}

		[Theory]
		[InlineData(3f, 5f, false, 3f)]
		[InlineData(15f, 2f, false, 15f)]
		[InlineData(15f, 2f, true, 10f)]
		[InlineData(-5f, 2f, true, 0f)]
		public void ClosestPointOnLineOrSegment(float px, float py, bool clamp, float expectedX)
		{
			// The segment runs from the origin to (10,0,0). The foot of (15,2) is x 15 on the open
			// line and 10 when clamped; (-5,2) clamps to 0.
			Near(new Vector3(expectedX, 0, 0), MathHelpers.GetClosestPoint(Vector3.zero, new Vector3(10, 0, 0), new Vector3(px, py, 0), clamp));
		}

		[Theory]
		[InlineData(0.1f, 0.52f)]
		[InlineData(0.5f, 1f)]
		[InlineData(0.9f, 0.52f)]
		public void SmoothLerpRisesHoldsAndFalls(float time, float expected)
		{
			// With 0.2 and 0.25 the curve is 1 at the middle and symmetric: 0.1 and 0.9 both give
			// 0.52, to four decimals.
			Assert.Equal(expected, MathHelpers.SmoothLerp(0.2f, 0.25f, time), 4);
		}

		// Box size (2,2,4): world x 8..12, z -1..1; a margin shrinks local x and z.
		[Theory]
		[InlineData(11.5f, 0f, 0f, true)]
		[InlineData(10f, 1.5f, 0f, false)]
		[InlineData(11.5f, 0f, 2f, false)]
		[InlineData(10.5f, 0.4f, 0.5f, true)]
		public void PointInOrientedBox(float x, float z, float margin, bool expected)
		{
			// (11.5,0) is 1.5 along local z, inside the half length of 2, but a margin of 2 leaves
			// no room. (10,1.5) is 1.5 along local x, past the half size of 1. With margin 0.5,
			// (10.5,0.4) stays within both shrunk halves.
			Assert.Equal(expected, MathHelpers.PointInOrientedBounds(new Vector3(x, 0, z), Box(new Vector3(2, 2, 4), Vector3.one), margin));
		}

		// The box's centre moved 2 along local z: world x 10..14.
		[Fact]
		public void PointInOrientedBoxFollowsTheCentre()
		{
			BoxCollider box = Box(new Vector3(2, 2, 4), Vector3.one);
			// A centre shift of 2 along local z moves the box 2 along world x, to 10..14. So 13.5
			// is inside and 9 is outside.
			box.center = new Vector3(0, 0, 2);
			Assert.True(MathHelpers.PointInOrientedBounds(new Vector3(13.5f, 0, 0), box));
			Assert.False(MathHelpers.PointInOrientedBounds(new Vector3(9f, 0, 0), box));
		}

		// Unit bounds scaled by the transform (2,1,4): world x 8..12, z -1..1.
		[Theory]
		[InlineData(20f, 0f, 12f, 0f)]
		[InlineData(10f, 5f, 10f, 1f)]
		[InlineData(11f, 0.5f, 11f, 0.5f)]
		public void ClosestPointInOrientedBounds(float x, float z, float ex, float ez)
		{
			// Outside points land on the nearest face: (20,0) goes to (12,0) and (10,5) to (10,1).
			// An inside point is returned unchanged.
			Near(new Vector3(ex, 0, ez), MathHelpers.ClosestPointInOrientedBounds(new Vector3(x, 0, z), Box(Vector3.one, new Vector3(2, 1, 4))));
		}

		[Theory]
		[InlineData(10f, true)]
		[InlineData(20f, false)]
		public void RayAgainstOrientedCollider(float x, bool expected)
		{
			Vector3 point;
			// A ray along +z at x 10 first meets the near face at z -1, the local x half size of
			// 1. At x 20 it misses, and the out point is zero.
			bool hit = MathHelpers.RayIntersectsOrientedCollider(Box(new Vector3(2, 2, 4), Vector3.one), new Ray(new Vector3(x, 0, -10), Vector3.forward), 100f, out point);
			Assert.Equal(expected, hit);
			Near(hit ? new Vector3(10, 0, -1) : Vector3.zero, point);
		}

		[Theory]
		[InlineData(720f, 360f)]
		[InlineData(-360f, 0f)]
		[InlineData(-90f, 270f)]
		[InlineData(450f, 90f)]
		public void AnglesWrapIntoZeroTo360(float angle, float expected)
		{
			// Results may equal 360: 720 gives 360, while -360 gives 0 and -90 gives 270.
			Assert.Equal(expected, MathHelpers.ToStandardDegreeAngle(angle));
		}
	}
}
