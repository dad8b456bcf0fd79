using UnityEngine;

/// <summary>
/// Reward description attached to a level asset (LevelInfoScriptableObject.levelReward).
/// </summary>
public class LevelReward : ScriptableObject
{
}
