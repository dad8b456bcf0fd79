/*
 * Defines a daily mission asset, created from the DailyMission asset menu, that pairs a title,
 * description, thumbnail, mission type and integer target value with a nested reward. Both classes
 * only hold data edited in the Inspector.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DailyMission;

namespace DailyMission
{
    [Serializable]
    [CreateAssetMenu(fileName = "New DailyMission", menuName = "DailyMission/DailyMission")]
    public class DailyMissionScriptableObject : ScriptableObject
    {
        public int missionID;
        public string missionTitle = string.Empty;
        public string missionDescription = string.Empty;
        public DailyMissionTypes missionType;
        public Sprite thumbnail;
        public int value;
        public DailyReward reward;
    }

    [Serializable]
    public class DailyReward {
        public int XP;
        public int Cash;
        public int Dimonds;
        public int Energy;
        public int TechPoints;
    }
}
