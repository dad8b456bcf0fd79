using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

// Base class for all achivements
[Serializable]
public class BaseAchivement : ScriptableObject {

	/// <summary>
	/// Computed when the object is created; two assets made within the same second can get the same
	/// ID.
	/// </summary>
	public int ID = GetUniqueID();
	public AchivemenDispayData DispayData;
	public AchivemenReward Reward;

	public static int GetUniqueID ()
    {
        // Joins the TimeOfDay parts ("14:03:27.5" gives "140327.5"), keeps 6 digits, appends the
        // invariant date string ("MM/dd/yyyy") without '/', then keeps 9 characters.
        string[] timeParts = DateTime.Now.TimeOfDay.ToString().Split(':');
        string timeString = string.Empty;

        for (int i =0; i < timeParts.Length; i++)
        {
            timeString += timeParts[i];
        }
        timeString = timeString.Remove(6, timeString.Length - 6);

        timeString += DateTime.Now.Date.ToString(System.Globalization.CultureInfo.InvariantCulture);
        timeString = timeString.Replace("/", string.Empty);

        timeString = timeString.Remove(9, timeString.Length - 9);

        return Int32.Parse(timeString );

    }
}
