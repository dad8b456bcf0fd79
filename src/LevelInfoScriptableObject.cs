/*
 * Asset describing one playable level: the scene to load and its name, display and briefing text,
 * reward, thumbnail, mode flags and the levels that gate it. It holds data only; its OnEnable is
 * empty.
 */
using UnityEngine;
using System.Collections.Generic;
using tactical.scene;

[ExecuteInEditMode]
[CreateAssetMenu(fileName= "NewLevel", menuName= "LevelInfo/New Level", order = 1 )]
//Scriptable object, used to hold the level information
public class LevelInfoScriptableObject : ScriptableObject
{
	public bool skipAutoNaming = false;
	public int startAt = 0;
	public int endAt = 3;
	public Object sceneToLoad = null;
	public string sceneName = null;
	public string levelName = "level name";
    public string briefingTag = "brief tag";
	public LevelReward levelReward = null;
	public Sprite missionThumbnail = null;
	public bool overrideBriefingTag = false;
	public string afterMissionStoryTag = null;
	/// <summary>
	/// Other level assets that gate this one; null by default, so code reading it has to allow an
	/// unset list.
	/// </summary>
	public List<LevelInfoScriptableObject> lockedUntilTheseAreCleared = null;
    public bool nightLevel = false;
    public bool minigunLevel = false;
    public SceneCommon.SceneType missionType = SceneCommon.SceneType.SCENE_SNIPER;

	void OnEnable()
	{
	}
}
