/*
 * Measures real elapsed time of named events: StartTracking stores the start time under the name
 * in a shared static table, and StopTracking subtracts it from the current time, optionally logs
 * the result and removes the entry.
 */
using UnityEngine;
using System.Collections;

namespace tactical.profiling
{
	/// <summary>
	/// Duration tracker. Will keep track of time
	/// from StartTracking to StopTracking
	/// </summary>
	public class DurationTracker 
	{
		/// <summary>
		/// Keys are event names; values are boxed floats from Time.realtimeSinceStartup, shared by
		/// all callers.
		/// </summary>
		private static Hashtable eventStartTimeTable = new Hashtable();

		public DurationTracker()
		{
		}
		
		public static bool StartTracking(string eventName)
		{
			if(eventStartTimeTable.ContainsKey(eventName))
			{
				Debug.Log("DurationTracker: Event [" + eventName + "] is already being tracked");
				return false;
			}
			
			eventStartTimeTable.Add(eventName, Time.realtimeSinceStartup);
			return true;
		}
		
		public static bool StopTracking(string eventName, bool print)
		{
			if(eventStartTimeTable.ContainsKey(eventName) == false)
			{
				Debug.Log("DurationTracker: Event [" + eventName + "] is not being tracked");
				return false;
			}
			
			// Example: started at 12.5 s and stopped at 14.0 s gives 1.5 s; removing the key lets
			// the same name be started again.
			float elapsedTime = Time.realtimeSinceStartup - (float) eventStartTimeTable[eventName];
			eventStartTimeTable.Remove(eventName);
			if(print)
			{
				Debug.Log("DurationTracker: Event [" + eventName + "] finished at time: " + elapsedTime);
			}
			
			return true;
		}
		
		public static bool IsTracking(string eventName)
		{
			return eventStartTimeTable.ContainsKey(eventName);
		}
	}
}
