using UnityEngine;
using UnityEngine.UI;

// Daily reward scriptable object, used to add daily rewrds such as cash & energy
[CreateAssetMenu(fileName= "newDailyReward", menuName= "DailyReward/New DailyReward", order = 1 )]
public class DailyRewardScriptableObject : ScriptableObject
{
	[Header("The daily reward")]
	public DailyRewardContent dailyRewardContent;
	[Header("Sprite for the panel")]
	public Sprite thumbnail;
	/// <summary>
	/// Day slot of the weekly cycle, expected to be from 1 to 7.
	/// </summary>
	[Header("Which rank is this reward between 1 and 7")]
	public int rank = 1;
}
