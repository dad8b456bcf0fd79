using tactical.camera;
using tactical.gamemode.sniper;
using tactical.menu;
using tactical.objects.weapons;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class ZoomHudKnobTests : TestHost
	{
		private readonly Camera main;
		private readonly ActiveSniperRifle rifle;
		private readonly RawImage image;

		// Main camera with its controller, the HUD camera at the origin looking along +Z and the
		// knob (a UI-layer box) 10 units ahead, at the centre of a 1280x720 screen; scope entered.
		public ZoomHudKnobTests()
		{
			ResetStatics(typeof(GameHelpers));
			EngineHost.SetPlatform(RuntimePlatform.Android);
			GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
			main = cam.AddComponent<Camera>();
			cam.AddComponent<CameraController>();
			new GameObject("HudCamera").AddComponent<Camera>();
			rifle = new GameObject("Rifle").AddComponent<ActiveSniperRifle>();
			EngineHost.SetField(rifle, "isInScope", true);
			GameObject knob = new GameObject("ZoomKnob") { layer = 5 };
			knob.transform.position = new Vector3(0f, 0f, 10f);
			knob.AddComponent<BoxCollider>().size = new Vector3(2f, 6f, 0.1f);
			image = knob.AddComponent<RawImage>();
			knob.SetActive(false);
			knob.AddComponent<ZoomHudKnob>();
			EngineHost.SetField(knob.GetComponent<ZoomHudKnob>(), "zoomImage", image);
			knob.SetActive(true);
			EngineHost.Step();
		}

		private static Touch T(int finger, TouchPhase phase, float x, float y, float dx = 0f)
		{
			return new Touch { fingerId = finger, phase = phase, position = new Vector2(x, y), deltaPosition = new Vector2(dx, 0f) };
		}

		private static float Fov(float zoomAmount)
		{
			return 60f / Mathf.Lerp(2f, 8f, zoomAmount / 7.5f);
		}

		[Fact]
		public void DragUpOnKnobZoomsInAndScrollsTexture()
		{
			Assert.Equal(30f, main.fieldOfView, 3);

			EngineHost.SetTouches(T(3, TouchPhase.Began, 640, 300));
			EngineHost.Step(0.02f);
			EngineHost.SetTouches(T(3, TouchPhase.Moved, 640, 400));
			EngineHost.Step(0.02f);

			Assert.Equal(Fov(100 * 0.02f * 1.4f), main.fieldOfView, 3);
			Assert.Equal(-0.2f, image.uvRect.y, 4);

			// Past the top the zoom stops at the rifle's maximum and the texture no longer scrolls.
			EngineHost.SetTouches(T(3, TouchPhase.Moved, 640, 900));
			EngineHost.Step(0.02f);
			Assert.Equal(7.5f, main.fieldOfView, 3);
			Assert.Equal(-0.2f, image.uvRect.y, 4);

			// Leaving and re-entering the scope starts again at the minimum zoom.
			EngineHost.SetTouches();
			EngineHost.SetField(rifle, "isInScope", false);
			EngineHost.Step();
			EngineHost.SetField(rifle, "isInScope", true);
			EngineHost.Step();
			Assert.Equal(30f, main.fieldOfView, 3);
		}

		[Fact]
		public void OnlyTheFingerThatLandedOnTheKnobZooms()
		{
			EngineHost.SetTouches(T(1, TouchPhase.Began, 200, 360), T(7, TouchPhase.Began, 640, 360));
			EngineHost.Step(0.02f);
			// The order of the touches changes; the finger beside the knob drags far.
			EngineHost.SetTouches(T(7, TouchPhase.Moved, 640, 410), T(1, TouchPhase.Moved, 200, 700));
			EngineHost.Step(0.02f);
			float held = Fov(50 * 0.02f * 1.4f);
			Assert.Equal(held, main.fieldOfView, 3);

			// Once the knob finger lifts, the other finger's drag does nothing.
			EngineHost.SetTouches(T(1, TouchPhase.Moved, 200, 720), T(7, TouchPhase.Ended, 640, 410));
			EngineHost.Step(0.02f);
			EngineHost.SetTouches(T(1, TouchPhase.Moved, 200, 900));
			EngineHost.Step(0.02f);
			Assert.Equal(held, main.fieldOfView, 3);
			Assert.Equal(-1000, Object.FindObjectOfType<ZoomHudKnob>().zoomKnobTouchIndex);
		}

		[Theory]
		[InlineData(false, true)]
		[InlineData(true, false)]
		public void PinchZoomsInHitmanMode(bool touchIsMoving, bool zooms)
		{
			rifle.movementType = Rifle.CameraMovementType.HITMAN;
			GameHelpers.TouchIsMoving = touchIsMoving;

			// The fingers spread by 10 pixels in this frame.
			EngineHost.SetTouches(T(0, TouchPhase.Moved, 500, 360, -5f), T(1, TouchPhase.Moved, 780, 360, 5f));
			EngineHost.Step(0.01f);

			Assert.Equal(zooms ? Fov(10 * 0.01f * 14f) : 30f, main.fieldOfView, 3);
			Assert.Equal(zooms, GameHelpers.IsZooming);
			EngineHost.SetTouches();
			EngineHost.Step();
			Assert.False(GameHelpers.IsZooming);
		}
	}
}
