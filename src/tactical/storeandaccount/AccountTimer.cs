/*
 * Tracks wall-clock time to refill energy and to count a streak of consecutive daily visits.
 * Update adds the seconds since the previous frame to timer and grants one energy per full
 * interval, which is secondsUntilEnergy shortened by the player's energy-recovery tech. On pause
 * and quit, the current time, timer and total played time go to PlayerPrefs; Load, run on the
 * first Start and on each resume, adds the time spent away to the stored timer and recomputes the
 * day streak through CalculateDays. Static flags keep a single instance alive across scenes and
 * let Start load only once per run.
 */
using System;

using tactical.gamemode;
using tactical.menu;

using UnityEngine;

namespace tactical.storeandaccount
{
    public class AccountTimer : MonoBehaviour
    {
        /// <summary>
        /// Base seconds per energy before the tech reduction; 1800 is one energy every 30 minutes.
        /// </summary>
        [SerializeField] private float secondsUntilEnergy = 1800f;
        [SerializeField] private ParticleSystem newEnergyEffect;
        [SerializeField] private MenuManager menuManager;

        private DateTime currentDate;
        private DateTime oldDate;
        /// <summary>
        /// currentDayCount is the streak after CalculateDays; oldDayCount is the streak read from
        /// PlayerPrefs, and the two are compared for the daily reward.
        /// </summary>
        private int currentDayCount;
        private int oldDayCount;
        
        //Used for energy system
        private double timer;
        private double timeDifference;
        private double realTimePlayed;
        [HideInInspector]
        public double secondsSinceLastGameStart;
        private static AccountTimer thisInstance;
        private float timeUntilEnergy;

        //Properties
        public int CurrentDay 
        { 
            get
            {
                return currentDayCount;
            }
            
            set
            {
                currentDayCount = value;
            }
        }
        
        public double TimeDifference 
        { 
            get
            {
                return timeDifference; 
            }           
        }
        
        public double RealTimePlayed 
        { 
            get
            {
                return realTimePlayed; 
            }           
        }

        void Awake()
        {
            
            // The first instance marks the static flag and persists; any later copy destroys its
            // own GameObject.
            if(!created)
            {
                //hence any game object this script is attached to, which should be a parent game object, doesnt get destroyed when reloading either scene            
                DontDestroyOnLoad(transform.gameObject);
                created = true;
            }
            else
            {
                Destroy(this.gameObject);
            }  
        }

        private static bool created = false;


        private void Start()
        {
	        // init is static and Load clears it, so only the first Start in a run loads; later
	        // reloads come from OnApplicationPause on resume.
	        if (init) {
		        Load();
	        }
        }


        private void Update()
        {
            // The frame delta comes from DateTime.Now, so it counts real time rather than
            // Time.deltaTime; Load sets currentDate first so the first frame's delta is small.
            oldDate = currentDate;

            currentDate = DateTime.Now;

            timeDifference = currentDate.Subtract(oldDate).TotalSeconds;

            timer += timeDifference;

            realTimePlayed += timeDifference;
            
			// Interval = base × (1 − reduction for the tech level); if that reduction were 0.25,
			// 1800 s would become 1350 s.
			timeUntilEnergy = secondsUntilEnergy - (secondsUntilEnergy * TechModifiers.energyTimeDecrease[GamePlayerStats.TechEnergyRecovery]);

            // A loop rather than an if, so time carried in by Load grants every energy earned
            // while away: timer 4000 with an 1800 s interval gives two energy and leaves 400.
            while (timer >= timeUntilEnergy)
			{
                timer -= timeUntilEnergy;

                GamePlayerStats.AddEnergy(1);

                // The effect plays only while the level select screen is open.
                if (newEnergyEffect != null && menuManager != null && menuManager.LevelSelect.IsOpen)
                {
                    newEnergyEffect.Play();
                }
            }
        }

		/// <summary>
		/// Seconds left until the next energy, using the interval computed in the last Update.
		/// </summary>
		public double GetTimeUntilEnergy() {
			return timeUntilEnergy - timer;
		}

        void OnApplicationPause(bool pauseStatus)
        {
            if(pauseStatus)
            {
                // Dates are stored as DateTime.ToBinary strings, which Load reads back with
                // Convert.ToInt64 and DateTime.FromBinary.
                PlayerPrefs.SetString("oldDateTime", DateTime.Now.ToBinary().ToString());

                PlayerPrefs.SetString("oldTimerValue", timer.ToString());

                PlayerPrefs.SetString("realTimePlayed", realTimePlayed.ToString());

                print("Saving this date to prefs: " + DateTime.Now);
            }
            else
            {
                // On resume, Load adds the time since the saved date to timer, so energy keeps
                // refilling while the app is in the background.
                Load();
            }
        }

        void OnApplicationQuit()
        {
            // When this flag is set, nothing is written back to PlayerPrefs on quit.
            if (MenuManager.resetPlayerPrefs) {
                return;
            }
            
            PlayerPrefs.SetString("oldDateTime", DateTime.Now.ToBinary().ToString());

            PlayerPrefs.SetString("oldTimerValue", timer.ToString());

            PlayerPrefs.SetString("realTimePlayed", realTimePlayed.ToString());

            print("Saving this date to prefs: " + DateTime.Now);
        }
        private static bool init = true;
        private void Load()
	    {
            // The defaults below use the current time, so a missing key gives zero time away and a
            // same-day streak check.
            timeDifference = 0;
            init = false;
            currentDate = System.DateTime.Now;
            long old = currentDate.ToBinary();
            double storedTimer = 0;
            long storedDate = old;
            realTimePlayed = 0;
            
            if(PlayerPrefs.HasKey("oldDateTime"))
            {
                old = Convert.ToInt64(PlayerPrefs.GetString("oldDateTime"));                
            }

            if(PlayerPrefs.HasKey("oldTimerValue"))
            {
                storedTimer = Convert.ToDouble(PlayerPrefs.GetString("oldTimerValue"));    
            }

            if(PlayerPrefs.HasKey("realTimePlayed"))
            {
                realTimePlayed = Convert.ToDouble(PlayerPrefs.GetString("realTimePlayed"));    
            }

            if(PlayerPrefs.HasKey("streakOfDays"))
            {
                oldDayCount = PlayerPrefs.GetInt("streakOfDays");                
            }
            else
            {
                // With no stored streak the player starts at day 1.
                oldDayCount = 1;
            }


            //for checking the last day a visit was made
            if(PlayerPrefs.HasKey("oldDateSinceGainedDay"))
            {
                storedDate = Convert.ToInt64(PlayerPrefs.GetString("oldDateSinceGainedDay"));        
            }
            else // new game
            {
                // On a first run the reference date is set to now; storedDate also stays now, so
                // CalculateDays sees the same day and keeps the streak.
                PlayerPrefs.SetString("oldDateSinceGainedDay", DateTime.Now.ToBinary().ToString());        
            }

            DateTime oldTime = System.DateTime.FromBinary(old);

            DateTime lastDate = System.DateTime.FromBinary(storedDate);

            TimeSpan difference = currentDate.Subtract(oldTime);
            
            // Time away plus the part interval saved at pause; 600 s away with 1500 s stored gives
            // 2100, which the next Update turns into energy.
            timer = difference.TotalSeconds + storedTimer;

            CalculateDays(lastDate, currentDate);
	    }

        /// <summary>
        /// True when CalculateDays changed the streak from the stored value: stored 3 with a
        /// next-day visit gives 4 and returns true, while a same-day visit keeps 3 and returns
        /// false.
        /// </summary>
        public bool ShouldPlayerGainDailyReward()
        {
            bool dayBonusGained = false;
            
            if(oldDayCount != currentDayCount)
            {
                dayBonusGained = true;
            }

            return dayBonusGained;
        }
        
        //Had to do this because the day of the year has edge cases when it gets changed. Use this method to calculate if player should claim day reward.
        private void CalculateDays(DateTime oldTime, DateTime newTime)
        {
                // oldTime is the reference date saved at the last streak change, not the last
                // session; the streak starts from the stored value, and a stored 0 is read as day
                // 1.
                currentDayCount = oldDayCount;
            
            if(currentDayCount == 0) // Started the game thats why 0
            {
                currentDayCount = 1;
            }

            int dayDiff = newTime.DayOfYear - oldTime.DayOfYear;

            int yearDiff = newTime.Year - oldTime.Year;
            // Yesterday in the same year, such as day 100 then day 101: the streak grows by one
            // and today becomes the reference date.
            if(dayDiff == 1 && yearDiff == 0)
            {
                currentDayCount++;
                PlayerPrefs.SetString("oldDateSinceGainedDay", DateTime.Now.ToBinary().ToString());    
            }
            else if(dayDiff == 0 && yearDiff == 0)
            {
                //Same day no incrementing
            }
            else if(newTime.DayOfYear == 1 && (oldTime.DayOfYear == 365 || oldTime.DayOfYear == 366) && yearDiff == 1) // NEW YEAR WOOPS!
            {
                // Reached when the reference date is the last day of a year (365, or 366 in a leap
                // year) and today is January 1 of the next, which the day difference alone can't
                // detect.
                currentDayCount++;
                PlayerPrefs.SetString("oldDateSinceGainedDay", DateTime.Now.ToBinary().ToString());    
            }
            else if (dayDiff < 0 && yearDiff != 0) {
                PlayerPrefs.SetString("oldDateSinceGainedDay", DateTime.Now.ToBinary().ToString());
                // A gap across the new year sets the counter to 8, as a gap within a year does.
                currentDayCount = 8;

            }
            else
            {
                // Any other gap, such as two or more days away or an earlier date in the same
                // year, sets the counter to 8 and makes today the reference date.
                currentDayCount = 8;
                PlayerPrefs.SetString("oldDateSinceGainedDay", DateTime.Now.ToBinary().ToString());
            }

            Debug.Log(dayDiff +" days since you last gained a daily reward");

            // Written on every call, so the next Load reads this value as oldDayCount.
            PlayerPrefs.SetInt("streakOfDays", currentDayCount);

            TimeSpan difference = newTime.Subtract(oldTime);

            // Measured from the streak reference date, not from the last pause or quit.
            secondsSinceLastGameStart = difference.TotalSeconds;
        }
    }
}
