/// <summary>
/// The pop-ups MenuManager.ShowPopUpMenu opens.
/// </summary>
public enum PopUpMenu
{
	WEEKLY_MISSION_WON,
	WEEKLY_MISSION_LOSE,
	BUY_CASH,
	BUY_RUBIES,
}
