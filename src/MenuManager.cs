using tactical.menu;
using tactical.sound;
using UnityEngine;

/// <summary>
/// Main-menu controller: opens the panel the static navigation flags ask for when the MainMenu
/// scene starts, shows pop-ups and top menus, and plays the click sound and menu effects.
/// </summary>
public class MenuManager : MonoBehaviour
{
	public static MenuManager Instance { get; private set; }

	// Navigation flags set before the MainMenu scene is loaded and read when it starts.
	// goDirectlyToMainMenu skips the intro panel (an earlier launch got this far).
	public static bool goDirectlyToMainMenu = false;
	public static bool goDirectlyToMissionPanel = false;
	public static bool goDirectlyToWarEffortPanel = false;

	// Which panel was open when the main menu was left, so a mission's summary knows where it was
	// started from.
	public static bool cameFromMissionPanel = false;
	public static bool cameFromWarEffortPanel = false;

	// Set by the summary of a mission for the menu that follows it.
	public static bool finishedLevelForFirstTime = false;
	public static bool clearedNewChapter = false;
	public static string lastSceneName = string.Empty;

	// True while the PlayerPrefs are being wiped; AccountTimer then skips its save on quit.
	public static bool resetPlayerPrefs = false;

	// Panels a scene leaves unset count as closed.
	[SerializeField] private Menu introMenu;
	[SerializeField] private Menu startMenu;
	[SerializeField] private Menu levelSelect;
	[SerializeField] private Menu warEffortMenu;
	[SerializeField] private TopMenu currentTopMenu;
	[SerializeField] private Menu weeklyMissionWonPopUp;
	[SerializeField] private Menu weeklyMissionLosePopUp;
	[SerializeField] private Menu buyCashPopUp;
	[SerializeField] private Menu buyRubiesPopUp;
	[SerializeField] private ParticleSystem freeDiamondEffect;

	public Menu LevelSelect
	{
		get { return levelSelect; }
	}

	public bool StartMenuActive
	{
		get { return startMenu != null && startMenu.IsOpen; }
	}

	public bool WarEffortMenuActive
	{
		get { return warEffortMenu != null && warEffortMenu.IsOpen; }
	}

	/// <summary>
	/// Clears the flags of the last mission before the MainMenu scene is loaded at start-up.
	/// goDirectlyToMainMenu is kept: it is set just before.
	/// </summary>
	public static void Reset()
	{
		goDirectlyToMissionPanel = false;
		goDirectlyToWarEffortPanel = false;
		cameFromMissionPanel = false;
		cameFromWarEffortPanel = false;
		finishedLevelForFirstTime = false;
		clearedNewChapter = false;
		lastSceneName = string.Empty;
	}

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		Menu first = startMenu;
		if (goDirectlyToMissionPanel)
		{
			first = levelSelect;
		}
		else if (goDirectlyToWarEffortPanel)
		{
			first = warEffortMenu;
		}
		else if (!goDirectlyToMainMenu && introMenu != null)
		{
			first = introMenu;
		}

		goDirectlyToMissionPanel = false;
		goDirectlyToWarEffortPanel = false;

		Menu[] panels = { introMenu, startMenu, levelSelect, warEffortMenu };
		foreach (Menu panel in panels)
		{
			if (panel != null)
			{
				panel.IsOpen = panel == first;
			}
		}
	}

	private void Update()
	{
		cameFromMissionPanel = levelSelect != null && levelSelect.IsOpen;
		cameFromWarEffortPanel = warEffortMenu != null && warEffortMenu.IsOpen;
	}

	public void ShowPopUpMenu(PopUpMenu menu)
	{
		Menu popUp = null;
		switch (menu)
		{
			case PopUpMenu.WEEKLY_MISSION_WON:
				popUp = weeklyMissionWonPopUp;
				break;
			case PopUpMenu.WEEKLY_MISSION_LOSE:
				popUp = weeklyMissionLosePopUp;
				break;
			case PopUpMenu.BUY_CASH:
				popUp = buyCashPopUp;
				break;
			case PopUpMenu.BUY_RUBIES:
				popUp = buyRubiesPopUp;
				break;
		}

		if (popUp == null)
		{
			Debug.LogWarning("No pop-up menu set for " + menu);
			return;
		}

		Debug.Log("Showing pop-up menu " + menu);
		popUp.IsOpen = true;
	}

	/// <summary>
	/// Shows the given top menu in place of the current one (call CloseTopMenu first).
	/// </summary>
	public void ShowTopMenu(TopMenu topMenu)
	{
		currentTopMenu = topMenu;
		currentTopMenu.IsOpen = true;
	}

	public void CloseTopMenu()
	{
		if (currentTopMenu != null)
		{
			currentTopMenu.IsOpen = false;
			currentTopMenu = null;
		}
	}

	public void PlayButtonClicked()
	{
		SoundManager.instance.PlaySound("button_click");
	}

	public void PlayFreeDiamondEffect()
	{
		freeDiamondEffect.Play();
	}
}
