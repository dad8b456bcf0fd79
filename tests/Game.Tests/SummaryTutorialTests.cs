/*
 * Checks that the summary tutorial turns on the narrator, locks Continue, and plays its two
 * subtitle lines one after the other through the subtitle manager. Once both have shown, it must
 * hide the narrator and unlock Continue.
 */
using tactical.hud;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class SummaryTutorialTests : TestHost
	{
		private static GameObject Line(string text)
		{
			GameObject go = new GameObject("Subtitle");
			go.SetActive(false);
			EngineHost.SetField(go.AddComponent<Subtitle>(), "text", text);
			return go;
		}

		// A first summary: the narrator's two lines show in turn (3 s each) before Continue unlocks.
		[Fact]
		public void ContinueUnlocksAndNarratorHidesAfterBothLinesShow()
		{
			GameObject hud = new GameObject("SubtitleManager");
			hud.SetActive(false);
			Text text = new GameObject("SubtitleText").AddComponent<Text>();
			EngineHost.SetField(hud.AddComponent<SubtitleManager>(), "subtitleText", text);
			hud.SetActive(true);

			GameObject narrator = new GameObject("Narrator");
			narrator.SetActive(false);
			Button continueButton = new GameObject("Continue").AddComponent<Button>();
			GameObject go = new GameObject("SummaryTutorial");
			go.SetActive(false);
			SummaryTutorial tutorial = go.AddComponent<SummaryTutorial>();
			EngineHost.SetField(tutorial, "narrator", narrator);
			EngineHost.SetField(tutorial, "subtitles", new GameObject[] { Line("Well done."), Line("Now pick a rifle.") });
			EngineHost.SetField(tutorial, "ContinueButton", continueButton);
			go.SetActive(true);

			Assert.True(narrator.activeSelf);
			Assert.False(continueButton.interactable);
			// Records the subtitle text after each one-second step: empty at first, each line for
			// three seconds, then empty again once both have shown.
			string[] shown = new string[8];
			for (int i = 0; i < 8; i++)
			{
				EngineHost.Step(1f);
				shown[i] = text.text;
				// Continue must stay locked until the last step, when it unlocks.
				if (i < 7)
					Assert.False(continueButton.interactable);
			}
			Assert.Equal(new[] { "", "Well done.", "Well done.", "Well done.", "Now pick a rifle.", "Now pick a rifle.", "Now pick a rifle.", "" }, shown);
			Assert.True(continueButton.interactable);
			Assert.False(narrator.activeSelf);
		}
	}
}
