/*
 * Asset holding one weapon's setup: prefabs, arms and scope models, base and per-level stats from
 * the rifle parts types, store price and placement, firing effects and heat values. The Header
 * attributes only label fields in the Inspector; the class has no logic.
 */
using UnityEngine;
using System.Collections.Generic;
using tactical.objects.weapons.RifleParts;

[CreateAssetMenu(fileName= "NewWeapon", menuName= "WeaponInfo/New Weapon", order = 1 )]
public class WeaponScriptableObject : ScriptableObject 
{
    [Header("Unique ID, should be incremental from 0-numWepons-1")]
	public int weaponID = 0;       
    [Header("Weapon Prefabs")]
    public List<GameObject> weaponPrefabs = null;
    [Header("FPS Arms parented to weapon")]
    public GameObject fpsArms = null;
    [Header("(currently only one scope supported)")]
    [Header("Scope Prefabs, shown when scoped")]
    public List<GameObject> scopePrefabs = null;
    [Header("Weapon Base Stats")]
    public RifleDesc rifleProperties;
    [Header("Stats increase per level")]
    public List<LevelUpDesc> levelUpProperties;
    [Header("Buy in store price")]
    public int buyPrice = 0;
    [Header("Is this an automatic weapon")]
    public bool autoFire = false;
    [Header("Shoot sound effect to play")]
    public string soundFx = null;
    [Header("Optional muzzle flash")]
    public GameObject muzzleFlash = null;
    [Header("Optional cartridge eject effect")]
    [Header("Below only for Automatic weapons")]
    public GameObject cartridgeEffect = null;
    [Header("Name shown in-game")]
    public string weaponName = "Weapon Name";
    [Header("Should this be available in the store")]
	public bool buyable = true;
    [Header("Value multiplied with delta time, lowers overheat level")]
    public float cooling = 1.0f;
    [Header("Used for cooling down weapon when not firing")]
    public float coolingReplenish = 1.0f;
    [Header("Heating value added by each bullet")]
    public float heating = 0.2f;
    [Header("When overheated how long until we can fire again")]
    public float overHeatedTimer = 2.0f;
    [Header("Spread of bullets in angles")]
    public float spread = 1.0f;
    [Header("Where should this be placed in the store?")]
    public Vector3 inStorePosition = Vector3.zero;
    /// <summary>
    /// Multiplier for the store display size; 1.0 keeps the prefab's own scale.
    /// </summary>
    [Header("By what factor should this be scaled when displayed in the store?")]
    public float inStoreScale = 1.0f;
}
