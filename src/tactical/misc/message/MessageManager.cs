/*
 * Static factories instantiate dialog and toast prefabs from Resources, fill in their texts and
 * options, and scale their fonts to the screen height. The matching ReleaseDialog overloads hide
 * and destroy a dialog once the caller is done with it. Options such as PauseGame are set right
 * after instantiation, so they are in place before the component's Start reads them.
 */
using UnityEngine;

namespace tactical.misc.message
{
	public class MessageManager : MonoBehaviour {
		//methods
		public static InfoDialog CreateInfoDialog(string headerText, string messageText, bool pauseGame = true)
		{
			// The prefab at this path must carry an InfoDialog component on its root object for
			// GetComponent to find it.
			GameObject dialogInstance = Instantiate(Resources.Load("Messages/InfoDialog")) as GameObject;
			InfoDialog dialogObject = dialogInstance.GetComponent<InfoDialog>();
			dialogObject.HeaderText = headerText;
			dialogObject.MessageText = messageText;
			dialogObject.PauseGame = pauseGame;

			// Fonts are laid out for a 600-pixel-tall screen; at 1080 pixels the scale is 1.8, so
			// a 20-point font becomes 36.
			float textScale = Screen.height / 600.0f;
			dialogObject.SetTextScale(textScale);
			
			return dialogObject;
		}
		
		public static void ReleaseDialog(InfoDialog dialog)
		{
			// A null dialog is ignored.
			if(dialog != null)
			{
				// Deactivating first runs OnDisable at once, so a paused game resumes this frame,
				// while Destroy takes effect only after the current update.
				dialog.gameObject.SetActive(false);
				GameObject.Destroy(dialog.gameObject);
			}
		}
		
		public static YesNoDialog CreateYesNoDialog(string headerText, string messageText, bool pauseGame = true)
		{
			GameObject dialogInstance = Instantiate(Resources.Load("Messages/YesNoDialog")) as GameObject;
			YesNoDialog dialogObject = dialogInstance.GetComponent<YesNoDialog>();
			dialogObject.HeaderText = headerText;
			dialogObject.MessageText = messageText;
			dialogObject.PauseGame = pauseGame;
			
			float textScale = Screen.height / 600.0f;
			dialogObject.SetTextScale(textScale);
			
			return dialogObject;
		}
		
		public static void ReleaseDialog(YesNoDialog dialog)
		{
			if(dialog != null)
			{
				dialog.gameObject.SetActive(false);
				GameObject.Destroy(dialog.gameObject);
			}
		}
		
		/// <summary>
		/// Toasts get no release method here, because MessageToast destroys itself after fading
		/// out.
		/// </summary>
		public static MessageToast CreateInfoToast(string messageText, float duration=1.5f, bool pauseGame=false)
		{
			GameObject dialogInstance = Instantiate(Resources.Load("Messages/InfoToast")) as GameObject;
			MessageToast dialogObject = dialogInstance.GetComponent<MessageToast>();
			dialogObject.MessageText = messageText;
			dialogObject.PauseGame = pauseGame;
			dialogObject.IdleDuration = duration;
			
			float textScale = Screen.height / 600.0f;
			dialogObject.SetTextScale(textScale);
			
			return dialogObject;
		}
		
		public static ErrorToast CreateErrorToast(string headerText, string messageText, string exitText, float duration=1.5f, bool quitOnClose = true)
		{
			GameObject dialogInstance = Instantiate(Resources.Load("Messages/ErrorToast")) as GameObject;
			ErrorToast dialogObject = dialogInstance.GetComponent<ErrorToast>();
			dialogObject.HeaderText = headerText;
			dialogObject.MessageText = messageText;
			dialogObject.ExitText = exitText;
			// Error toasts always pause the game, whatever the caller passes.
			dialogObject.PauseGame = true;
			dialogObject.ExitOnClose = quitOnClose;
			dialogObject.IdleDuration = duration;
			
			float textScale = Screen.height / 600.0f;
			dialogObject.SetTextScale(textScale);
			
			return dialogObject;
		}

		public static CustomDialog CreateCustomDialog(string headerText, string messageText, string button1Text, string button2Text, bool pauseGame = true)
		{
			GameObject dialogInstance = Instantiate(Resources.Load("Messages/CustomDialog")) as GameObject;
			CustomDialog dialogObject = dialogInstance.GetComponent<CustomDialog>();
			dialogObject.HeaderText = headerText;
			dialogObject.MessageText = messageText;
			dialogObject.PauseGame = pauseGame;
			dialogObject.Button1Text = button1Text;
			dialogObject.Button2Text = button2Text;
			
			float textScale = Screen.height / 600.0f;
			dialogObject.SetTextScale(textScale);
			
			return dialogObject;
		}
		
		public static void ReleaseDialog(CustomDialog dialog)
		{
			if(dialog != null)
			{
				dialog.gameObject.SetActive(false);
				GameObject.Destroy(dialog.gameObject);
			}
		}
	}
}
