using System;
using UnityEngine;
using UnityEngine.UI;

//this class is used by daily reward script able object to parse the content of json
[Serializable]
public class DailyRewardContent
{
	/// <summary>
	/// Field names have to match the JSON keys for JsonUtility to fill them; absent keys stay 0.
	/// </summary>
	public int cash;                                           
	public int exp;
	public int gold;
	public int rubies;
	public int techs;
	public int energy;
	public int airStrikes;
	public int addMarker;
	public int damageBoosts;
	public int autoAim;
	public int wolfPack;
	public int penetratingBullets;
}
