/*
 * A toast message that fades in, waits idleDuration seconds, fades out and destroys itself, driven
 * by a state machine in Update. Timing uses unscaled delta time, so it still animates after
 * PauseGame has set the time scale to zero. A click during fade-in or idle jumps straight to
 * fade-out. With ExitOnClose set, the application quits when the toast is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace tactical.misc.message {
	public class ErrorToast : MonoBehaviour {
		private enum MessageState {
			MESSAGE_CREATED = 0,
			MESSAGE_FADE_IN,
			MESSAGE_IDLE,
			MESSAGE_FADE_OUT
		};

		private MessageState currentState = MessageState.MESSAGE_CREATED;

		[SerializeField]
		private Text headerTextObject;
		[SerializeField]
		private Text messageTextObject;
		[SerializeField]
		private Text exitTextObject;
		[SerializeField]
		private Image messagePanelObject;

		[SerializeField]
		private float fadeDuration = 1.0f;
		[SerializeField]
		private float idleDuration = 1.5f;

		public float IdleDuration {
			get {
				return idleDuration;
			}
			set {
				idleDuration = value;
			}
		}

		private string headerText;
		public string HeaderText {
			get {
				return headerText;
			}
			set {
				headerText = value;
				headerTextObject.text = value;
			}
		}

		private string messageText;
		public string MessageText {
			get {
				return messageText;
			}
			set {
				messageText = value;
				messageTextObject.text = value;
			}
		}

		private string exitText;
		public string ExitText {
			get {
				return exitText;
			}
			set {
				exitText = value;
				exitTextObject.text = value;
			}
		}

		public bool PauseGame { get; set; }

		public bool ExitOnClose { get; set; }

		// This animation has two transparency states so we need to keep
		// other target alpha values.
		private float targetTextAlpha;
		private float targetPanelAlpha;
		/// <summary>
		/// Fade progress from 0 to 1, shared by fade-in and fade-out; fade-out uses 1 minus the
		/// progress as its alpha.
		/// </summary>
		private float currentFadeTime;
		private float currentIdleTime;

		/// <summary>
		/// Goes negative once idle time passes the limit; finishing fade-out sets idle time to
		/// idleDuration + 1, so this then reads -1.
		/// </summary>
		public float TimeLeft {
			get {
				return idleDuration - currentIdleTime;
			}
		}

		/// <summary>
		/// ExitOnClose and PauseGame are read here, so they must be set before the first frame. The
		/// alphas captured here become the fully shown values.
		/// </summary>
		private void Start() {
			targetTextAlpha = messageTextObject.color.a;
			targetPanelAlpha = messagePanelObject.color.a;
			SetAlphaFromFactor( 0.0f );

			currentState = MessageState.MESSAGE_FADE_IN;
			currentFadeTime = 0.0f;
			currentIdleTime = 0.0f;

			if ( !ExitOnClose ) {
				exitTextObject.gameObject.SetActive( false );
			}

			if ( PauseGame )
				Time.timeScale = 0;
		}

		public void SetTextScale( float scale ) {
			var allTexts = transform.GetComponentsInChildren<Text>();
			for ( var i = 0; i < allTexts.Length; ++i ) {
				allTexts[i].fontSize = (int)(allTexts[i].fontSize * scale);
			}
		}

		/// <summary>
		/// The header, message and exit texts all take the message text's colour with the scaled
		/// alpha, so their own colours are replaced.
		/// </summary>
		private void SetAlphaFromFactor( float alphaFactor ) {
			var textColor = messageTextObject.color;
			textColor.a = targetTextAlpha * alphaFactor;
			headerTextObject.color = textColor;
			messageTextObject.color = textColor;
			exitTextObject.color = textColor;

			var panelColor = messagePanelObject.color;
			panelColor.a = targetPanelAlpha * alphaFactor;
			messagePanelObject.color = panelColor;
		}

		private void OnDisable() {
			if ( PauseGame )
				Time.timeScale = 1;

			if ( ExitOnClose ) {
				Application.Quit();
			}
		}

		private void Update() {
			switch ( currentState ) {
				case MessageState.MESSAGE_FADE_IN:
					currentFadeTime += Time.unscaledDeltaTime / fadeDuration;
					if ( currentFadeTime >= 1.0f ) {
						currentFadeTime = 1.0f;
						currentState = MessageState.MESSAGE_IDLE;
					}
					SetAlphaFromFactor( currentFadeTime );
					break;
				case MessageState.MESSAGE_IDLE:
					currentIdleTime += Time.unscaledDeltaTime;
					if ( currentIdleTime >= idleDuration ) {
						currentFadeTime = 0.0f;
						currentState = MessageState.MESSAGE_FADE_OUT;

						// Disabling the panel's Button makes clicks during fade-out do nothing;
						// the panel must carry a Button component.
						var button = messagePanelObject.GetComponent<Button>();
						button.enabled = false;
					}
					break;
				case MessageState.MESSAGE_FADE_OUT:
					currentFadeTime += Time.unscaledDeltaTime / fadeDuration;
					if ( currentFadeTime >= 1.0f ) {
						currentFadeTime = 1.0f;
						currentIdleTime = idleDuration + 1.0f;

						gameObject.SetActive( false );
						Destroy( gameObject );
					}
					SetAlphaFromFactor( 1.0f - currentFadeTime );
					break;
			}
		}

		public void OnButtonClicked() {
			if ( currentState == MessageState.MESSAGE_FADE_IN || currentState == MessageState.MESSAGE_IDLE ) {
				var button = messagePanelObject.GetComponent<Button>();
				button.enabled = false;

				// Inverting the progress keeps alpha continuous: at 0.3 into fade-in, fade-out
				// starts at 0.7, so alpha stays 0.3. From idle the progress is 1, so fade-out
				// starts at 0.
				currentFadeTime = 1.0f - currentFadeTime;
				currentState = MessageState.MESSAGE_FADE_OUT;
			}
		}
	}
}
