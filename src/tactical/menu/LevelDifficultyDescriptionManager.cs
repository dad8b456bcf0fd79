/*
 * Shows a difficulty line for a selected level. The line compares the player's damage with the
 * chosen weapon at its current level against the level's enemy health, and it switches between the
 * start and weapon-store buttons. Start finds or creates the rifle-selection object, loads the
 * weapon stats XML and computes the damage. SetLevelInfoScriptableObject is called on each level
 * selection; it recomputes the damage and rewrites the text. Instance returns whichever object ran
 * Awake last.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Globalization;

using tactical.objects.weapons;
using tactical.gamemode;

namespace tactical.menu
{
	public class LevelDifficultyDescriptionManager : MonoBehaviour
	{
		[SerializeField]
		private Text descriptionText;

		private static LevelDifficultyDescriptionManager instance = null;
		private LevelInfoScriptableObject myCurrentLevelInfoSO;

		private SniperRifleSelection rifleSelection;
		private WeaponScriptableObject weaponDesc;
		private XmlDocument doc = new XmlDocument();
		private float currentWeaponLevelDamage;

		[SerializeField]
		private GameObject startButton;

		[SerializeField]
		private GameObject goToWeaponStoreButton;

		public static LevelDifficultyDescriptionManager Instance
		{
			get { return instance; }
		}

		private void Awake()
		{
			instance = this;
		}

		// Use this for initialization
		void Start()
		{
			// An existing object named RifleSelection is reused. Otherwise the prefab is loaded
			// from Resources and renamed, so later lookups find it.
			GameObject ssrObject = GameObject.Find("RifleSelection");
			if (!ssrObject)
			{
				ssrObject = (GameObject)Instantiate(Resources.Load("SniperRifleSelection"));
				ssrObject.name = "RifleSelection";
			}
			rifleSelection = ssrObject.GetComponent<SniperRifleSelection>();

			// Read weapon stats
			string filePath = Application.streamingAssetsPath + "/WeaponStats/TacticalSupportWeaponStats.xml";
			string statsXml;
			if (filePath.Contains("://") || filePath.Contains(":///"))
			{
				WWW www = new WWW(filePath);
				// This loop blocks the frame until the download finishes.
				while (!www.isDone) { }
				statsXml = www.text;
			}
			else
			{
				statsXml = System.IO.File.ReadAllText(filePath);
			}
			doc = new XmlDocument();
			// With no resolver, external references in the XML are not fetched.
			doc.XmlResolver = null;
			doc.LoadXml(statsXml);

			UpdateWeaponLevelDamage();
		}

		// Update is called once per frame
		void Update()
		{

		}

		public void SetLevelInfoScriptableObject(LevelInfoScriptableObject liso, LevelSelectButton button)
		{
			myCurrentLevelInfoSO = liso;

			if (myCurrentLevelInfoSO != null)
			{
				UpdateWeaponLevelDamage();
				UpdateInfo(button);
			}
			else
			{
				descriptionText.text = string.Empty;
			}
		}

		private void UpdateInfo(LevelSelectButton button)
		{
			// Both buttons are reset on every refresh, so only a red result ends up showing the
			// store button.
			startButton.SetActive(true);
			goToWeaponStoreButton.SetActive(false);

			float enemyHealth = button.EnemyHealth;

			float baseDamage = currentWeaponLevelDamage;
			// The tech bonus is a fraction of base damage, taken from a table indexed by the
			// player's tech level. For example, 100 damage with 0.2 gives a bonus of 20 and a
			// total of 120.
			float techBonusDamage = currentWeaponLevelDamage * TechModifiers.baseDamageIncrease[GamePlayerStats.TechBaseDamage];
			float totalDamage = baseDamage + techBonusDamage;

			descriptionText.text = "Difficulty: ";

			// With a bonus, the total is shown truncated to an int. Without one, the base float is
			// shown as it stands.
			if (techBonusDamage > 0f)
			{
				// The first colour means the enemy health is at most the total, the second means
				// it is under 110% of the total, and the third covers anything higher. For
				// example, with a total of 120, a health of 130 gets the second colour and 132
				// gets the third.
				if (enemyHealth <= totalDamage)
				{
					descriptionText.text += "<color=#5AFFA0FF>" + ((int)totalDamage).ToString() + "</Color>";
				}
				else if (enemyHealth > totalDamage && enemyHealth < totalDamage * 1.1f)
				{
					descriptionText.text += "<color=#f4e842>" + ((int)totalDamage).ToString() + "</Color>";
				}
				else
				{
					startButton.SetActive(false);
					goToWeaponStoreButton.SetActive(true);

					descriptionText.text += "<color=#f44441>" + ((int)totalDamage).ToString() + "</Color>";
				}
			}
			else
			{
				if (enemyHealth <= totalDamage)
				{
					descriptionText.text += "<color=#5AFFA0FF>" + (baseDamage).ToString() + "</Color>";
				}
				else if (enemyHealth > totalDamage && enemyHealth < totalDamage * 1.1f)
				{
					descriptionText.text += "<color=#f4e842>" + (baseDamage).ToString() + "</Color>";
				}
				else
				{
					startButton.SetActive(false);
					goToWeaponStoreButton.SetActive(true);

					descriptionText.text += "<color=#f44441>" + (baseDamage).ToString() + "</Color>";
				}
			}

			descriptionText.text += "/" + enemyHealth.ToString();
		}

		/// <summary>
		/// Updates the currentWeaponLevelDamage with the current level the player has for the weapon
		/// </summary>
		private void UpdateWeaponLevelDamage()
		{
			weaponDesc = rifleSelection.GetWeaponWithId(GamePlayerStats.WeaponSelectedID);
			int weaponLevel = GamePlayerStats.weaponLevels[weaponDesc.weaponID];

			// Stats are looked up under data/ followed by the weapon's name.
			XmlNode weaponStatsNode = doc.SelectSingleNode("data/" + weaponDesc.weaponName);

			foreach (XmlNode levelNode in weaponStatsNode.ChildNodes)
			{
				// A stored weapon level of 3 matches Level="2". If several nodes match, the last
				// one wins. If none match, the previous damage value stays.
				if (levelNode.Name == "Stats" && int.Parse(levelNode.Attributes.GetNamedItem("Level").Value) == weaponLevel - 1)
				{
					// Invariant culture keeps the decimal point readable in every locale.
					currentWeaponLevelDamage = float.Parse(levelNode.Attributes.GetNamedItem("Damage").Value, CultureInfo.InvariantCulture);
				}
			}
		}
	}
}
