using UnityEngine;
using tactical.markersystem;
using tactical.gamemode;
using tactical.gamemode.sniper;

namespace tactical.softboost
{
	/// <summary>
	/// Add markers boost.
	/// gameobject which handles logic of adding another marker
	/// so that player does not have to chose where to shoot
	/// </summary>
	public class AddMarkersBoost : MonoBehaviour 
	{
		/// <summary>
		/// Set on activation and never cleared here, so the boost can be used once per instance.
		/// </summary>
		private bool isActive = false;
		private SoftBoostActivation activator;

		// Use this for initialization
		void Start () 
		{
			isActive = false;
			activator = GetComponentInParent<SoftBoostActivation>();
		}

		//---------------------------------------------------------------------
		public bool CanActivate()
		{
			if(GamePlayerStats.AddMarkersCount <= 0)
			{
				return false;
			}
			
			if(AirStrikeBoost.Instance.IsActive == true ||
			   WolfPackBoost.Instance.IsActive == true)
			{
				return false;
			}
			
			if(isActive == true)
			{
				return false;
			}
			
			return true;
		}
		
		//---------------------------------------------------------------------
		public void Activate()
		{
			
			// Callers should check CanActivate first; this method does not, so the count can go
			// negative.
			GamePlayerStats.AddMarkersCount--;
			// Has the marker system place markers automatically so the player need not choose
			// targets.
			MarkerSystem.AutoEnable = true;
			isActive = true;
			SniperGamePlayer.AddMarkersUsed++;
            AchivementPollingStation.instance.IncreaseAchivemenCounter(eAchivementType.ScannerUsed);
			if(activator)
			{
				activator.UpdateGUI();
			}
		}
	}
}
