/*
 * A two-button dialog. Property setters copy text into the assigned UI Text objects, EventTrigger
 * callbacks latch which button was pressed for a caller to poll, and the game can be paused by
 * setting the time scale to zero while the dialog is active.
 */
using UnityEngine;
using UnityEngine.UI;

namespace tactical.misc.message {
	public class CustomDialog : MonoBehaviour {
		[SerializeField]
		private Text headerTextObject;
		[SerializeField]
		private Text messageTextObject;

		[SerializeField]
		private Text button1TextObject;
		[SerializeField]
		private Text button2TextObject;

		/// <summary>
		/// Setters write straight into the serialized Text fields, which must be assigned before
		/// any text is set.
		/// </summary>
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

		private string button1Text;
		public string Button1Text {
			get {
				return button1Text;
			}
			set {
				button1Text = value;
				button1TextObject.text = value;
			}
		}

		private string button2Text;
		public string Button2Text {
			get {
				return button2Text;
			}
			set {
				button2Text = value;
				button2TextObject.text = value;
			}
		}

		public bool PauseGame { get; set; }

		private bool button1Pressed = false;
		/// <summary>
		/// Gets a value indicating whether the button has been pressed
		/// </summary>
		/// <value>True if pressed</value>
		public bool Button1Pressed {
			get {
				return button1Pressed;
			}
		}

		private bool button2Pressed = false;
		/// <summary>
		/// Gets a value indicating whether the button has been pressed
		/// </summary>
		/// <value>True if pressed</value>
		public bool Button2Pressed {
			get {
				return button2Pressed;
			}
		}

		public bool ButtonPressed {
			get {
				return button1Pressed || button2Pressed;
			}
		}

		/// <summary>
		/// PauseGame must be set before Start runs. OnDisable restores a time scale of 1, not
		/// whatever value was in place before.
		/// </summary>
		private void Start() {
			if ( PauseGame )
				Time.timeScale = 0;
		}

		private void OnDisable() {
			if ( PauseGame )
				Time.timeScale = 1;
		}

		/// <summary>
		/// Multiplies every child Text's font size and truncates the result, e.g. 15 × 1.5 gives
		/// 22. Calling it again compounds the scaling.
		/// </summary>
		public void SetTextScale( float scale ) {
			Text[] allTexts = transform.GetComponentsInChildren<Text>();
			for ( int i = 0; i < allTexts.Length; ++i ) {
				allTexts[i].fontSize = (int)(allTexts[i].fontSize * scale);
			}
		}

		/// <summary>
		/// Callbacks from EventTrigger
		/// </summary>
		public void OnButton1Pressed() {
			// Nothing here clears the flags, so once a button is pressed, ButtonPressed stays true
			// for the life of this component.
			button1Pressed = true;
		}

		public void OnButton2Pressed() {
			button2Pressed = true;
		}
	}
}
