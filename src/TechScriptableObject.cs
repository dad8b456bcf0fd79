/*
 * Asset describing one tech upgrade: name, thumbnail, type, tier, level cap and the text placed
 * around its bonus value.
 */
using UnityEngine;

[ExecuteInEditMode]
[CreateAssetMenu(fileName= "NewTech", menuName= "TechInfo/New Tech", order = 1 )]
//Scriptable object, used to hold the tech information
public class TechScriptableObject : ScriptableObject
{
	public  string techName = "Name";
	public Sprite techThumbnail;
	public  string summaryTag = "TestTag";
	public TechType techType;
	public int tier = 1;
    public int maxLevel = 5;
    public string preBonusText = "Increase";
    public string postBonusText = "%";
    public bool percentageBasedBonus = true;

	/// <summary>
	/// Another tech asset that gates this one; it may be left unset.
	/// </summary>
	public TechScriptableObject lockedUntilThisIsUnlocked;
}
