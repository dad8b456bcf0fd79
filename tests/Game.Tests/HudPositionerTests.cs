/*
 * Checks that HUDPositioner moves each HUD item to its anchor's corner or edge of the HUD camera's
 * view, then adds the item's saved offset, at two screen aspects. The positioner's item type is
 * private and nested, so the test builds it by reflection. All fields are filled while the HUD
 * object is inactive. One frame is stepped and the resulting positions are compared.
 */
using System;
using System.Reflection;
using tactical.menu;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class HudPositionerTests : TestHost
	{
		// Item sets as the Inspector holds them: the HUD item, its anchor and its saved offset.
		private static object Item(Transform t, string anchor, Vector3 offset)
		{
			// The true argument lets Activator use the non-public constructor. The type is looked
			// up by name because the test cannot name it directly, and its fields are also set by
			// name.
			object item = Activator.CreateInstance(typeof(HUDPositioner).GetNestedType("HUDItem", BindingFlags.NonPublic), true);
			EngineHost.SetField(item, "hudItem", t);
			EngineHost.SetField(item, "anchor", anchor);
			EngineHost.SetField(item, "offset", offset);
			return item;
		}

		// A HUD camera at the origin looking along +Z (60 degree view); items 10 units ahead, where
		// the view is 10 * tan(30) = 5.77 units half high.
		[Theory]
		[InlineData(1280, 720)]
		[InlineData(1024, 768)]
		public void ItemsKeepTheirOffsetFromTheirCorner(int width, int height)
		{
			EngineHost.SetScreen(width, height);
			Camera hud = new GameObject("HudCamera").AddComponent<Camera>();
			Transform ammo = new GameObject("Ammo").transform;
			Transform radar = new GameObject("Radar").transform;
			Transform timer = new GameObject("Timer").transform;
			ammo.position = radar.position = timer.position = new Vector3(0f, 0f, 10f);
			GameObject go = new GameObject("HUD");
			// Kept inactive so hudCamera and hudItems are set before the component's start-up
			// messages run when it is activated.
			go.SetActive(false);
			HUDPositioner positioner = go.AddComponent<HUDPositioner>();
			EngineHost.SetField(positioner, "hudCamera", hud);
			EngineHost.SetField(positioner, "hudItems", new[]
			{
				Item(ammo, "LowerRight", new Vector3(-1f, 0.5f, 0f)),
				Item(radar, "UpperLeft", new Vector3(1.5f, -1f, 0f)),
				Item(timer, "UpperCenter", new Vector3(0f, -0.5f, 0f)),
			});
			go.SetActive(true);

			EngineHost.Step();

			// The view's half height at depth 10 is 10 * tan(30°) ≈ 5.774. The half width scales
			// by aspect: at 1280x720 it is about 10.26. So the LowerRight ammo item with offset
			// (-1, 0.5) is expected near (9.26, -5.27, 10).
			float h = 10f * Mathf.Tan(30f * Mathf.Deg2Rad);
			float w = h * width / height;
			AssertNear(new Vector3(w - 1f, -h + 0.5f, 10f), ammo.position);
			AssertNear(new Vector3(-w + 1.5f, h - 1f, 10f), radar.position);
			AssertNear(new Vector3(0f, h - 0.5f, 10f), timer.position);
		}

		/// <summary>
		/// Allows 0.001 units of error, because the expected positions come from float
		/// trigonometry.
		/// </summary>
		private static void AssertNear(Vector3 expected, Vector3 actual)
		{
			Assert.True(Vector3.Distance(expected, actual) < 1e-3f, "expected " + expected + " got " + actual);
		}
	}
}
