using UnityEngine;
using UnityEngine.UI;
using tactical.gamemode;

namespace tactical.menu
{
	/// <summary>
	/// First-run tutorial of the main menu: the player is led through stepButtons, one click each,
	/// in order. Finishing it moves GamePlayerStats.TutorialStage to TutorialDoneStage, the stage
	/// from which the menus count the tutorial as done.
	/// </summary>
	public class MenuTutorial : MonoBehaviour
	{
		private const int TutorialDoneStage = 250;

		/// <summary>
		/// The button the player has to press at each step.
		/// </summary>
		[SerializeField] private Button[] stepButtons = new Button[0];

		private int currentStep;

		public static bool TutorialDoneStatic()
		{
			return GamePlayerStats.TutorialStage >= TutorialDoneStage;
		}

		public bool TutorialDone()
		{
			return TutorialDoneStatic();
		}

		/// <summary>
		/// Moves to the next step when b is the button of the current step; other clicks do not
		/// count.
		/// </summary>
		public void ButtonClicked(Button b)
		{
			if (TutorialDone() || currentStep >= stepButtons.Length || b != stepButtons[currentStep])
			{
				return;
			}

			currentStep++;
			Debug.Log("MenuTutorial: Step " + currentStep + " of " + stepButtons.Length + " done");

			if (currentStep == stepButtons.Length)
			{
				GamePlayerStats.TutorialStage = TutorialDoneStage;
				Debug.Log("MenuTutorial: Tutorial done");
			}
		}
	}
}
