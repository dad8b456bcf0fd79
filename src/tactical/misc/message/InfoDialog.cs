/*
 * Holds a one-button dialog's header and message text and records a button press for callers to
 * poll through ButtonPressed. It stops game time while shown if PauseGame is set before Start
 * runs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace tactical.misc.message
{
	public class InfoDialog : MonoBehaviour {
		//objects
		[SerializeField]
		Text headerTextObject;
		[SerializeField]
		Text messageTextObject;
		//variables
		string headerText;
		string messageText;
		bool buttonPressed;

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
		public bool ButtonPressed
		{
			get {return buttonPressed;}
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
				// Time scale goes back to 1, not to whatever it was before the dialog.
				Time.timeScale = 1;
			}
		}
		
		public void SetTextScale(float scale)
		{
			Text[] textObjects = this.transform.GetComponentsInChildren<Text>();
			for(int i=0; i < textObjects.Length; ++i)
			{
				// Font sizes truncate to whole points, so 14 at scale 1.2 becomes 16; each further
				// call scales the result again.
				textObjects[i].fontSize = (int)(textObjects[i].fontSize * scale);
			}
		}
		
		public void OnButtonPressed()
		{
			buttonPressed = true;
		}
	}
}
