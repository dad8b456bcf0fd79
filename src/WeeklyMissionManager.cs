using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// State of the war effort (the weekly community mission) as the score server reports it: enemies
/// killed so far, the week's target and the week id, plus the mission text shown in the menu.
/// </summary>
public class WeeklyMissionManager : MonoBehaviour
{
	public static WeeklyMissionManager instance;

	/// <summary>
	/// Filled by ClientHandelData from the server's "current,target,week" message.
	/// </summary>
	public string[] values;
	public int CurrentKilled;
	public int TargetKilled;
	public int weekID;

	/// <summary>
	/// Format of the mission text: {0} enemies killed so far, {1} the target, {2} the week id.
	/// </summary>
	public string WarEffortMissionFlavorText = "War effort, week {2}: {0} of {1} enemies killed.";

	[SerializeField] private Text missionText;

	private void Awake()
	{
		instance = this;
	}

	public void SetMissionText(string text)
	{
		missionText.text = text;
	}
}
