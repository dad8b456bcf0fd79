/*
 * Drives InputHelper's static per-frame readers through a probe component that calls them every
 * Update. Each test feeds simulated touches, mouse buttons, axes and platform through EngineHost
 * and then steps frames. InputHelper carries state between frames (tap timing, first tap, swipe
 * start), so its statics are reset before each test. Each test also builds a fresh camera, box and
 * probe. The cases cover double click and tap timing, drift tolerance and collider hits, pinch and
 * wheel zoom, one-finger rotation, two-finger pan and swipe thresholds.
 */
using tactical.misc;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Calls InputHelper every frame, as the game's scripts do, and keeps its answers.
	public class InputProbe : MonoBehaviour
	{
		public Collider target;
		public int doubleClicks, swipe;
		public float zoom;
		public bool zoomed, panned, firstTap, pressed;
		public Vector2 pan, rotation;

		void Update()
		{
			// With a target, a double click counts only if it lands on that collider as seen
			// through the main camera. Without a target, a double click anywhere counts.
			if (target != null ? InputHelper.HandleDoubleClick(target, Camera.main) : InputHelper.HandleDoubleClick())
				doubleClicks++;
			zoom = InputHelper.CalculateZoom(out zoomed);
			pan = InputHelper.CalculatePan(out panned);
			// firstTap and pressed are passed by ref, so InputHelper keeps their values in the
			// probe's fields from one frame to the next.
			rotation = InputHelper.CalculateRotation(ref firstTap, ref pressed);
			swipe = InputHelper.UpdateSwipe();
		}
	}

	public class InputHelperTests : TestHost
	{
		/// <summary>
		/// xUnit creates a new instance for every test, so this reset runs before each one.
		/// </summary>
		public InputHelperTests() { ResetStatics(typeof(InputHelper)); }

		// A main camera at the origin looking at a 2 m box 10 m ahead (screen 1280x720).
		private static InputProbe Build(bool onTarget)
		{
			GameObject cam = new GameObject("Camera");
			// The tag makes this camera Camera.main, which the probe hands to the collider-checked
			// double click.
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			GameObject box = new GameObject("Box");
			box.transform.position = new Vector3(0, 0, 10);
			box.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
			InputProbe probe = new GameObject("Probe").AddComponent<InputProbe>();
			probe.target = onTarget ? box.GetComponent<BoxCollider>() : null;
			return probe;
		}

		/// <summary>
		/// deltaPosition defaults to zero. The zoom, rotation and swipe cases set it to the
		/// finger's movement since the previous frame.
		/// </summary>
		private static Touch T(TouchPhase phase, float x, float y, float dx = 0, float dy = 0)
		{
			return new Touch { phase = phase, position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy) };
		}

		/// <summary>
		/// One tap takes two 0.1 s frames: the finger goes down at x and comes up at x + drag on
		/// the screen's middle row. The touches are then cleared so the next frame sees no finger.
		/// </summary>
		private static void Tap(float x, float drag)
		{
			EngineHost.SetTouches(T(TouchPhase.Began, x, 360));
			EngineHost.Step(0.1f);
			EngineHost.SetTouches(T(TouchPhase.Ended, x + drag, 360));
			EngineHost.Step(0.1f);
			EngineHost.SetTouches();
		}

		[Fact]
		public void DoubleClickOnTheColliderIsReported()
		{
			InputProbe probe = Build(true);
			EngineHost.SetMousePosition(new Vector3(640, 360, 0));
			// Two press/release cycles of 0.1 s frames. Exactly one double click is expected, so
			// the first click on its own must not count.
			for (int i = 0; i < 2; i++)
			{
				EngineHost.SetMouseButton(0, true);
				EngineHost.Step(0.1f);
				EngineHost.SetMouseButton(0, false);
				EngineHost.Step(0.1f);
			}
			Assert.Equal(1, probe.doubleClicks);
		}

		// Tolerance on a 720 px high screen: 45 px. The box spans about +-100 px around the centre.
		[Theory]
		[InlineData(RuntimePlatform.Android, 1, 0f, 640f, true, 1)]      // second tap 0.3 s later
		[InlineData(RuntimePlatform.IPhonePlayer, 4, 0f, 640f, true, 0)] // first tap expired
		[InlineData(RuntimePlatform.Android, 1, 40f, 640f, true, 1)]     // drift within tolerance
		[InlineData(RuntimePlatform.Android, 1, 50f, 640f, true, 0)]     // a drag
		[InlineData(RuntimePlatform.Android, 1, 0f, 100f, true, 0)]      // off the collider
		[InlineData(RuntimePlatform.Android, 1, 0f, 100f, false, 1)]     // anywhere
		public void DoubleTapNeedsTheWindowTheToleranceAndTheTarget(RuntimePlatform platform, int idleFrames, float drag, float x, bool onTarget, int expected)
		{
			EngineHost.SetPlatform(platform);
			InputProbe probe = Build(onTarget);
			Tap(x, 0);
			// Each idle frame adds 0.1 s between the taps. One idle frame starts the second tap
			// 0.3 s after the first; four idle frames push it to 0.6 s, which the iPhone row
			// expects to miss. x = 100 lies outside the box's ±100 px around 640.
			Steps(idleFrames, 0.1f);
			Tap(x, drag);
			Assert.Equal(expected, probe.doubleClicks);
		}

		// Fingers 300 px apart closing to 250 (or the reverse), and the mouse wheel back or forward.
		[Theory]
		[InlineData(RuntimePlatform.Android, 25f, 50f)]
		[InlineData(RuntimePlatform.Android, -25f, -50f)]
		[InlineData(RuntimePlatform.LinuxPlayer, -0.1f, 10f)]
		[InlineData(RuntimePlatform.LinuxPlayer, 0.1f, -10f)]
		public void ZoomFromPinchOrWheel(RuntimePlatform platform, float input, float expected)
		{
			EngineHost.SetPlatform(platform);
			InputProbe probe = Build(true);
			// Both fingers move along y = 360. With input 25 they end at 500 and 750 (250 apart)
			// after each moved 25 toward the other from 475 and 775 (300 apart); the expected zoom
			// is 50. With -25 they spread from 300 to 350 apart, and -50 is expected.
			if (platform == RuntimePlatform.Android)
				EngineHost.SetTouches(T(TouchPhase.Moved, 500 + input - 25, 360, input), T(TouchPhase.Moved, 750 - input + 25, 360, -input));
			else
				EngineHost.SetAxis("Mouse ScrollWheel", input);
			EngineHost.Step();
			Assert.True(probe.zoomed);
			// Compared to three decimal places. A wheel of -0.1 is expected to give 10.
			Assert.Equal(expected, probe.zoom, 3);
		}

		[Theory]
		[InlineData(RuntimePlatform.Android)]
		[InlineData(RuntimePlatform.WindowsPlayer)]
		public void RotationFromOneFingerOrLeftButtonPanFromTwoOrMiddleButton(RuntimePlatform platform)
		{
			EngineHost.SetPlatform(platform);
			InputProbe probe = Build(true);
			bool touch = platform == RuntimePlatform.Android;
			if (touch) EngineHost.SetTouches(T(TouchPhase.Began, 600, 300)); else EngineHost.SetMouseButton(0, true);
			// On the first frame of a press, only firstTap is recorded and rotation stays zero.
			EngineHost.Step();
			Assert.True(probe.firstTap);
			Assert.Equal(Vector2.zero, probe.rotation);

			// The Mouse X/Y axes are set on both platforms. The expected rotation (-3, 2) is the
			// axis pair with X negated. The touch case expects the same value, even though its
			// finger delta is (30, 20).
			EngineHost.SetAxis("Mouse X", 3);
			EngineHost.SetAxis("Mouse Y", 2);
			if (touch) EngineHost.SetTouches(T(TouchPhase.Moved, 630, 320, 30, 20));
			EngineHost.Step();
			Assert.Equal(new Vector2(-3, 2), probe.rotation);

			EngineHost.SetAxis("Mouse X", 10);
			EngineHost.SetAxis("Mouse Y", 5);
			// Two moving fingers, or the middle button in place of the left, switch to panning.
			// The expected pan (10, 5) equals the axis values with no sign change.
			if (touch) EngineHost.SetTouches(T(TouchPhase.Moved, 650, 330, 20, 10), T(TouchPhase.Moved, 900, 330, 20, 10));
			else { EngineHost.SetMouseButton(0, false); EngineHost.SetMouseButton(2, true); }
			EngineHost.Step();
			Assert.True(probe.panned);
			Assert.Equal(new Vector2(10, 5), probe.pan);
		}

		// Needs more than 1800 px while moving, more than 30 px at release; leftward gives 1.
		[Theory]
		[InlineData(-40f, 0, 1)]
		[InlineData(40f, 0, -1)]
		[InlineData(-25f, 0, 0)]
		[InlineData(-1900f, 1, 0)]
		[InlineData(1900f, -1, 0)]
		public void SwipeWhileMovingOrAtRelease(float dx, int whileMoving, int atRelease)
		{
			InputProbe probe = Build(true);
			EngineHost.SetTouches(T(TouchPhase.Began, 3000, 300));
			EngineHost.Step();
			// dx is both the offset of the new position and the frame delta. ±1900 passes the 1800
			// px moving threshold, so swipe reads ±1 during the move and 0 at release. ±40 passes
			// only the 30 px release threshold, and -25 passes neither.
			EngineHost.SetTouches(T(TouchPhase.Moved, 3000 + dx, 300, dx, 0));
			EngineHost.Step();
			Assert.Equal(whileMoving, probe.swipe);
			EngineHost.SetTouches(T(TouchPhase.Ended, 3000 + dx, 300));
			EngineHost.Step();
			Assert.Equal(atRelease, probe.swipe);
		}
	}
}
