/*
 * Runs a toast through fade-in, idle and fade-out states, scaling the text's and panel's designed
 * alpha by a factor from 0 to 1, then destroys itself. Timing uses unscaled time, so the toast
 * still animates while it has paused the game. Clicking the panel jumps to fading out from the
 * current opacity.
 */
using UnityEngine;
using UnityEngine.UI;

namespace tactical.misc.message
{
	public class MessageToast : MonoBehaviour {
		//auxiliar types
		enum MessageState
		{
			MESSAGE_CREATED,
			MESSAGE_FADE_IN,
			MESSAGE_IDLE,
			MESSAGE_FADE_OUT
		};

		//variables
		MessageState currentState = MessageState.MESSAGE_CREATED;
		[SerializeField]
		float fadeDuration = 1.0f;
		[SerializeField]
		float idleDuration = 1.5f;
		[SerializeField]
		Text messageTextObject;
		[SerializeField]
		Image messagePanelObject;
		string messageText;
		float targetTextAlpha;
		float targetPanelAlpha;
		float currentFadeTime;
		float currentIdleTime;
		
		//properties
		public float IdleDuration
		{
			get {return idleDuration;}
			set {idleDuration = value;}
		}
		public string MessageText
		{
			get { return messageText; }
			set { 
				messageText = value;
				messageTextObject.text = value;
			}
		}
		public bool PauseGame
		{
			get;set;
		}
		public float TimeLeft
		{
			// Stays at the full idle duration during fade-in and ends at -1 once the toast
			// finishes.
			get {return idleDuration - currentIdleTime;}
		}

		// Use this for initialization
		void Start () {
			// The alphas set in the prefab are kept as the fully visible targets before everything
			// is made transparent.
			targetTextAlpha = messageTextObject.color.a;
			targetPanelAlpha = messagePanelObject.color.a;
			SetAlphaFromFactor(0);
			currentState = MessageState.MESSAGE_FADE_IN;
			currentFadeTime = 0;
			currentIdleTime = 0;
			
			if(PauseGame)
			{
				Time.timeScale = 0;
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
		
		void SetAlphaFromFactor(float alphaFactor)
		{
			Color textColor = messageTextObject.color;
			textColor.a = targetTextAlpha * alphaFactor;
			messageTextObject.color = textColor;
			
			Color panelColor = messagePanelObject.color;
			panelColor.a = targetPanelAlpha * alphaFactor;
			messagePanelObject.color = panelColor;
		}
		void OnDisable()
		{
			if(PauseGame)
			{
				Time.timeScale = 1;
			}
		}
		
		// Update is called once per frame
		void Update () {
			switch(currentState)
			{
			case MessageState.MESSAGE_FADE_IN:
				// currentFadeTime is progress from 0 to 1: with fadeDuration 0.5, a 0.1 s frame
				// adds 0.2.
				currentFadeTime += Time.unscaledDeltaTime / fadeDuration;
				if(currentFadeTime >= 1)
				{
					currentFadeTime = 1;
					currentState = MessageState.MESSAGE_IDLE;
				}
				SetAlphaFromFactor(currentFadeTime);
				break;
			case MessageState.MESSAGE_IDLE:
				currentIdleTime += Time.unscaledDeltaTime;
				if(currentIdleTime >= idleDuration)
				{
					currentFadeTime = 0;
					currentState = MessageState.MESSAGE_FADE_OUT;
					Button panelButton = messagePanelObject.GetComponent<Button>();
					// The panel button is switched off so the panel no longer responds to clicks
					// while fading out.
					panelButton.enabled = false;
				}
				break;
			case MessageState.MESSAGE_FADE_OUT:
				currentFadeTime += Time.unscaledDeltaTime / fadeDuration;
				if(currentFadeTime >= 1)
				{
					currentFadeTime = 1;
					currentIdleTime = idleDuration + 1.0f;
					// Deactivating first runs OnDisable, which restores time scale before the
					// deferred Destroy.
					gameObject.SetActive(false);
					GameObject.Destroy(gameObject);
				}
				SetAlphaFromFactor(1.0f - currentFadeTime);
				break;
			}
		}
		
		public void OnButtonClicked()
		{
			if(currentState == MessageState.MESSAGE_FADE_IN || currentState == MessageState.MESSAGE_IDLE)
			{
				Button panelButton = messagePanelObject.GetComponent<Button>();
				panelButton.enabled = false;
				// Inverting the progress keeps opacity unchanged: a click at fade-in progress 0.3
				// starts fade-out at 0.7, whose factor 1 - 0.7 is again 0.3. A click during idle
				// starts fade-out at 0.
				currentFadeTime = 1.0f - currentFadeTime;
				currentState = MessageState.MESSAGE_FADE_OUT;
			}
		}
	}
}
