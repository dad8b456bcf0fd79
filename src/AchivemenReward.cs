/*
 * Serializable set of integer reward amounts granted for an achievement.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// Achivement rewards
[Serializable]
public class AchivemenReward {

	public int XP;
	public int Cash;
	
	public int Dimonds;
	public int Energy;
	
	public int TechPoints;
}
