/*
 * Tests the fade of a CloudSyncPanel built in code with private fields set by reflection: each
 * test moves the engine clock with EngineHost.Step and checks both graphics' alpha and the panel's
 * active state. The static ShowPanel reaches the component added in the constructor.
 */
using tactical.menu;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class PanelFaderTests : TestHost
	{
		private readonly GameObject panel;
		private readonly Image background;
		private readonly Image label;

		// The cloud-sync panel as its scene holds it: a hidden panel object with two graphics
		// authored at alphas 0.8 and 1, faded over the default 0.5 s.
		public PanelFaderTests()
		{
			GameObject root = new GameObject("CloudSyncPanel");
			panel = new GameObject("Panel");
			panel.transform.SetParent(root.transform);
			panel.SetActive(false);
			background = panel.AddComponent<Image>();
			background.color = new Color(0f, 0f, 0f, 0.8f);
			label = new GameObject("Label").AddComponent<Image>();
			label.transform.SetParent(panel.transform);
			root.SetActive(false);
			// The root is inactive here so the component does not start before its private fields
			// are set.
			CloudSyncPanel fader = root.AddComponent<CloudSyncPanel>();
			EngineHost.SetField(fader, "panelObject", panel);
			EngineHost.SetField(fader, "graphicElementArray", new Image[] { background, label });
			root.SetActive(true);
			EngineHost.Step(0.125f);
		}

		private void AssertAlpha(float fraction)
		{
			// For example, at a fraction of 0.5 the background expects 0.4 and the label 0.5.
			Assert.Equal(0.8f * fraction, background.color.a, 4);
			Assert.Equal(fraction, label.color.a, 4);
		}

		[Fact]
		public void ShownPanelFadesInAndHiddenOneFadesOut()
		{
			AssertAlpha(0f);

			CloudSyncPanel.ShowPanel(true);
			Assert.True(panel.activeSelf);
			// A quarter second is half of the 0.5 s fade, so alpha reaches half.
			EngineHost.Step(0.25f);
			AssertAlpha(0.5f);
			EngineHost.Step(0.25f);
			AssertAlpha(1f);

			CloudSyncPanel.ShowPanel(false);
			EngineHost.Step(0.25f);
			AssertAlpha(0.5f);
			// The panel stays active until the fade-out has finished.
			Assert.True(panel.activeSelf);
			EngineHost.Step(0.25f);
			AssertAlpha(0f);
			Assert.False(panel.activeSelf);
		}

		[Fact]
		public void FadeReversesFromWhereItIs()
		{
			CloudSyncPanel.ShowPanel(true);
			EngineHost.Step(0.125f);
			EngineHost.Step(0.125f);
			AssertAlpha(0.5f);

			// Hidden mid fade-in: fades out from half.
			CloudSyncPanel.ShowPanel(false);
			EngineHost.Step(0.125f);
			// From 0.5, 0.125 s is a quarter of the fade, so alpha falls to 0.25.
			AssertAlpha(0.25f);

			// Shown again mid fade-out: fades in from a quarter.
			CloudSyncPanel.ShowPanel(true);
			EngineHost.Step(0.125f);
			AssertAlpha(0.5f);
			EngineHost.Step(0.25f);
			AssertAlpha(1f);
			Assert.True(panel.activeSelf);
		}
	}
}
