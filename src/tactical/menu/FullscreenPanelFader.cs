/*
 * Fades a list of UI graphics in and out, using a four-state machine that Update advances every
 * frame. A subclass must call Initialize first. It records each element's authored alpha as that
 * element's full opacity, and from then on every alpha is set to a 0–1 fade value times that
 * initial value. ShowPanelInternal switches the direction and resumes from the first element's
 * current alpha, so reversing mid-fade continues without a jump. The panel object is activated
 * when a fade-in starts and deactivated when a fade-out ends.
 */
using UnityEngine;
using UnityEngine.UI;

namespace tactical.menu
{
	public class FullscreenPanelFader : MonoBehaviour
	{
		[SerializeField] private GameObject panelObject = null;
		[SerializeField] private MaskableGraphic[] graphicElementArray = null;

		[SerializeField] private float fadeTime = 0.5f;
		[SerializeField] private bool debugFadeIn;
		[SerializeField] private bool debugFadeOut;

		private float[] initialAlphaArray;

		protected PanelState currentState;
		private float currentFadeTime;

		public enum PanelState
		{
			PANEL_HIDDEN,
			PANEL_FADE_IN,
			PANEL_ACTIVE,
			PANEL_FADE_OUT
		}

		protected void Initialize()
		{
			initialAlphaArray = new float[graphicElementArray.Length];
			for (int i = 0; i < graphicElementArray.Length; i++)
				initialAlphaArray[i] = graphicElementArray[i].color.a;

			currentState = PanelState.PANEL_HIDDEN;
		}

		protected void ShowPanelInternal(bool show)
		{
			// A repeated show request during a fade-in is ignored. A show request while the panel
			// is already active computes a full timer, so the next frame returns the panel to
			// active.
			if (show && currentState != PanelState.PANEL_FADE_IN)
			{
				panelObject.SetActive(true);

				// The first element stands in for all of them. For example, with fadeTime 0.5 and
				// alpha 0.4 of an initial 0.8, the ratio is 0.5, so the timer starts at 0.25 and
				// 0.25 seconds remain.
				float startAlpha = graphicElementArray[0].color.a / initialAlphaArray[0];
				currentFadeTime = startAlpha * fadeTime;
				currentState = PanelState.PANEL_FADE_IN;
			}
			else if (!show && currentState != PanelState.PANEL_FADE_OUT)
			{
				// This mirrors the fade-in case. An element already at half its alpha starts the
				// fade-out halfway through.
				float elapsedShare = 1f - (graphicElementArray[0].color.a / initialAlphaArray[0]);
				currentFadeTime = elapsedShare * fadeTime;
				currentState = PanelState.PANEL_FADE_OUT;
			}
		}

		protected void Update()
		{
			switch (currentState)
			{
				case PanelState.PANEL_HIDDEN:
					UpdatePanelHiddenState();
					break;
				case PanelState.PANEL_FADE_IN:
					UpdatePanelFadeInState();
					break;
				case PanelState.PANEL_ACTIVE:
					UpdatePanelActiveState();
					break;
				case PanelState.PANEL_FADE_OUT:
					UpdatePanelFadeOutState();
					break;
				default:
					break;
			}
		}

		private void SetAlphaForElements(float alphaValue)
		{
			for (int i = 0; i < graphicElementArray.Length; i++)
			{
				Color graphicColor = graphicElementArray[i].color;
				graphicColor.a = alphaValue * initialAlphaArray[i];
				graphicElementArray[i].color = graphicColor;
			}
		}

		private void UpdatePanelHiddenState()
		{
			// The hidden state writes zero alpha every frame and keeps the timer reset.
			SetAlphaForElements(0f);
			currentFadeTime = 0f;
		}

		private void UpdatePanelFadeInState()
		{
			currentFadeTime += Time.deltaTime;
			// Clamping keeps the fade value within 0–1 even after a long frame.
			currentFadeTime = Mathf.Clamp(currentFadeTime, 0f, fadeTime);

			float fadeAlpha = currentFadeTime / fadeTime;
			SetAlphaForElements(fadeAlpha);

			if (currentFadeTime >= fadeTime)
			{
				currentFadeTime = 0f;
				currentState = PanelState.PANEL_ACTIVE;
			}
		}

		private void UpdatePanelActiveState()
		{
		}

		private void UpdatePanelFadeOutState()
		{
			currentFadeTime += Time.deltaTime;
			currentFadeTime = Mathf.Clamp(currentFadeTime, 0f, fadeTime);

			float fadeAlpha = 1f - (currentFadeTime / fadeTime);
			SetAlphaForElements(fadeAlpha);

			if (currentFadeTime >= fadeTime)
			{
				currentState = PanelState.PANEL_HIDDEN;
				panelObject.SetActive(false);
			}
		}
	}
}
