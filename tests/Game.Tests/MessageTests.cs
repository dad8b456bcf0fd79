/*
 * Exercises MessageManager's toasts and dialogs. Creation sets their texts and font sizes for the
 * screen. A toast fades in, holds, fades out and is destroyed, and a click cuts the hold short.
 * Dialogs can stop time until they are released. The error toast pauses the game and may request
 * quit when it closes. Every fade and hold advances in 0.125 s frames even at time scale zero.
 */
using tactical.misc.message;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class MessageTests : TestHost
	{
		private const float Frame = 0.125f; // the prefabs fade over 0.5 s: a quarter per frame

		/// <summary>
		/// Returns the alpha of the first Text and the first Image under the message. The panel
		/// peaks at 0.8 while the text reaches 1.
		/// </summary>
		private static float[] Alphas(Component message)
		{
			Text text = message.GetComponentInChildren<Text>();
			Image panel = message.GetComponentInChildren<Image>();
			return new[] { text.color.a, panel.color.a };
		}

		[Fact]
		public void InfoToastFadesInHoldsFadesOutAndGoesAtTimeScaleZero()
		{
			EngineHost.SetScreen(1600, 1200);
			Time.timeScale = 0f;
			MessageToast toast = MessageManager.CreateInfoToast("Rifle bought", 1.5f, false);
			Text text = toast.GetComponentInChildren<Text>();
			Assert.Equal("Rifle bought", text.text);
			// The font size follows the screen: 40 here at 1600x1200; the dialogs at 800x900 use
			// 42 and 30.
			Assert.Equal(40, text.fontSize);

			// Two frames make 0.25 s, halfway through the fade-in: text 0.5 and panel 0.4.
			Steps(2, Frame);
			Assert.Equal(new[] { 0.5f, 0.4f }, Alphas(toast));
			// Frames 1–4 fade in and the 1.5 s hold covers frames 5–16. Frame 17 is the first
			// fade-out frame (0.75, button off), and the fourth fade-out frame, frame 20, removes
			// the toast.
			Steps(2 + 11, Frame);
			Assert.Equal(new[] { 1f, 0.8f }, Alphas(toast));
			Assert.True(toast.GetComponentInChildren<Button>().enabled);
			Steps(2, Frame);
			Assert.False(toast.GetComponentInChildren<Button>().enabled);
			Assert.Equal(new[] { 0.75f, 0.6f }, Alphas(toast));
			Steps(2, Frame);
			Assert.True(toast != null);
			EngineHost.Step(Frame);
			Assert.True(toast == null);
			Assert.Equal(0f, Time.timeScale);
		}

		[Fact]
		public void ClickDuringFadeInFadesOutFromTheCurrentOpacity()
		{
			MessageToast toast = MessageManager.CreateInfoToast("Not enough cash", 2.5f, false);
			Steps(3, Frame);
			// After 0.375 s of fade-in the alpha is 0.75. The click disables the button, and
			// fading out continues from that alpha in quarter steps, gone after three frames.
			Assert.Equal(0.75f, Alphas(toast)[0]);

			toast.OnButtonClicked();
			Assert.False(toast.GetComponentInChildren<Button>().enabled);
			EngineHost.Step(Frame);
			Assert.Equal(0.5f, Alphas(toast)[0]);
			EngineHost.Step(Frame);
			Assert.Equal(0.25f, Alphas(toast)[0]);
			EngineHost.Step(Frame);
			Assert.True(toast == null);
		}

		[Theory]
		[InlineData("Info", true)]
		[InlineData("YesNo", true)]
		[InlineData("Custom", true)]
		[InlineData("Custom", false)]
		public void PausingDialogStopsTimeUntilReleased(string kind, bool pause)
		{
			EngineHost.SetScreen(800, 900);
			MonoBehaviour dialog;
			System.Func<bool> pressed;
			System.Action release;
			if (kind == "Info")
			{
				InfoDialog d = MessageManager.CreateInfoDialog("Header", "Message", pause);
				dialog = d; pressed = () => d.ButtonPressed; release = () => MessageManager.ReleaseDialog(d);
				d.OnButtonPressed();
			}
			else if (kind == "YesNo")
			{
				YesNoDialog d = MessageManager.CreateYesNoDialog("Header", "Message", pause);
				dialog = d; pressed = () => d.NoButtonPressed && !d.YesButtonPressed; release = () => MessageManager.ReleaseDialog(d);
				d.OnNoButtonPressed();
			}
			else
			{
				CustomDialog d = MessageManager.CreateCustomDialog("Header", "Message", "Yes", "No", pause);
				dialog = d; pressed = () => d.Button1Pressed && !d.Button2Pressed; release = () => MessageManager.ReleaseDialog(d);
				// Texts in hierarchy order: header, message, then the two button labels.
				Assert.Equal(new[] { "Header", "Message", "Yes", "No" }, System.Array.ConvertAll(d.GetComponentsInChildren<Text>(), t => t.text));
				d.OnButton1Pressed();
			}
			Text[] texts = dialog.GetComponentsInChildren<Text>();
			Assert.Equal("Header", texts[0].text);
			Assert.Equal(new[] { 42, 30 }, new[] { texts[0].fontSize, texts[1].fontSize });

			// After one frame a pausing dialog has left timeScale at 0. Release puts it back to 1
			// in either case, and the dialog is gone by the next frame.
			EngineHost.Step();
			Assert.Equal(pause ? 0f : 1f, Time.timeScale);
			Assert.True(pressed());

			release();
			Assert.Equal(1f, Time.timeScale);
			EngineHost.Step();
			Assert.True(dialog == null);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void ErrorToastPausesAndQuitsOnCloseWhenAsked(bool quitOnClose)
		{
			ErrorToast toast = MessageManager.CreateErrorToast("error", "Cannot load", "Will exit", 4.0f, quitOnClose);
			Text exit = toast.transform.Find("Panel/ExitText").GetComponent<Text>();
			Assert.Equal("Will exit", exit.text);

			// The first frame pauses time, and ExitText is shown only when the toast will quit.
			// The toast takes 4 frames of fade-in, 32 frames (4 s) of hold, and then removes
			// itself on the fourth fade-out frame: here 2 + 1 more. Removal requests quit if asked
			// and restores time scale 1.
			EngineHost.Step(Frame);
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(quitOnClose, exit.gameObject.activeSelf);
			Steps(4 + 32 + 2, Frame);
			Assert.True(toast != null);
			Assert.False(EngineHost.QuitRequested);

			EngineHost.Step(Frame);
			Assert.True(toast == null);
			Assert.Equal(quitOnClose, EngineHost.QuitRequested);
			Assert.Equal(1f, Time.timeScale);
		}
	}
}
