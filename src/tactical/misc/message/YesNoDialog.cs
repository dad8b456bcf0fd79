/*
 * Shows a two-button dialog's header and message text and records whether yes or no was pressed
 * for callers to poll. When PauseGame is set, it stops game time from Start until the dialog is
 * disabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace tactical.misc.message
{
	public class YesNoDialog : MonoBehaviour {
		//objects
		[SerializeField]
		Text headerTextObject;
		[SerializeField]
		Text messageTextObject;
		//variables
		string headerText;
		string messageText;
		bool yesButtonPressed;
		bool noButtonPressed;
		
		//properties
		public string HeaderText
		{
			get { return headerText; }
			set {
				headerText = value;
				headerTextObject.text = value;
			}
		}
		public string MessageText
		{
			get { return messageText; }
			set
			{
				messageText = value;
				messageTextObject.text = value;
			}
		}
		public bool YesButtonPressed
		{
			get {return yesButtonPressed;}
		}
		public bool NoButtonPressed
		{
			get {return noButtonPressed;}
		}
		public bool ButtonPressed
		{
			// Neither flag is ever cleared, so a caller waits for ButtonPressed and then checks
			// YesButtonPressed to tell the choice.
			get {return yesButtonPressed || noButtonPressed;}
		}
		public bool PauseGame
		{
			get;set;
		}
		
		//from mono
		void Start () {
			if(PauseGame)
			{
				Time.timeScale = 0;
			}
		}
		
		void OnDisable()
		{
			if(PauseGame)
			{
				// Time scale goes back to 1 rather than to its earlier value.
				Time.timeScale = 1;
			}
		}
		
		public void SetTextScale(float scale)
		{
			Text[] textObjects = this.transform.GetComponentsInChildren<Text>();
			for(int i=0; i < textObjects.Length; ++i)
			{
				textObjects[i].fontSize = (int)(textObjects[i].fontSize * scale);
			}
		}
		
		public void OnYesButtonPressed()
		{
			yesButtonPressed = true;
		}

		public void OnNoButtonPressed()
		{
			noButtonPressed = true;
		}
	}
}
