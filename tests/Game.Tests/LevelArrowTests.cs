/*
 * Checks that LevelArrowAutoPositioning puts an arrow just outside the chosen edge of its mission
 * button. It also checks that marking the arrow as the last mission's pushes it further out and
 * resets a mirrored x scale, whether the mark comes before or after placement.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LevelArrowTests : TestHost
	{
		private RectTransform arrow;
		private LevelArrowAutoPositioning positioning;

		// A 200x100 mission button with a 40x20 arrow inside it, wired as in the menu.
		private void Build(Arrow side)
		{
			GameObject button = new GameObject("MissionButton");
			RectTransform buttonRect = button.AddComponent<RectTransform>();
			// Sizes are written to the serialized m_SizeDelta field by name. The component's
			// fields are set while the arrow is inactive, so they are in place when it starts.
			EngineHost.SetField(buttonRect, "m_SizeDelta", new Vector2(200f, 100f));
			GameObject go = new GameObject("Arrow");
			arrow = go.AddComponent<RectTransform>();
			EngineHost.SetField(arrow, "m_SizeDelta", new Vector2(40f, 20f));
			arrow.SetParent(buttonRect);
			go.SetActive(false);
			positioning = go.AddComponent<LevelArrowAutoPositioning>();
			EngineHost.SetField(positioning, "parent", buttonRect);
			EngineHost.SetField(positioning, "arrow", arrow);
			EngineHost.SetField(positioning, "arrowType", side);
			go.SetActive(true);
		}

		[Theory]
		[InlineData(Arrow.Right, 120f, 0f)]
		[InlineData(Arrow.Left, -120f, 0f)]
		[InlineData(Arrow.Up, 0f, 60f)]
		[InlineData(Arrow.Down, 0f, -60f)]
		public void ArrowTouchesTheChosenEdge(Arrow side, float x, float y)
		{
			Build(side);
			// Five 0.1 s frames allow placement. The expected offset is half the button plus half
			// the arrow: right 100 + 20 = 120, up 50 + 10 = 60.
			Steps(5, 0.1f);
			Assert.Equal(new Vector3(x, y, 0f), arrow.localPosition);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void LastMissionArrowIsShifted(bool beforePlacement)
		{
			Build(Arrow.Right);
			arrow.localScale = new Vector3(-1f, 1f, 1f);
			if (beforePlacement)
				positioning.SetIsLastMissionArrow();
			Steps(5, 0.1f);
			if (!beforePlacement)
				positioning.SetIsLastMissionArrow();

			// The last-mission arrow sits 28 units further out than a plain right arrow (148
			// against 120), and its x scale of -1 is reset to 1.
			Assert.Equal(new Vector3(148f, 0f, 0f), arrow.localPosition);
			Assert.Equal(1f, arrow.localScale.x);
		}
	}
}
