/*
 * Turns its BoxCollider into a trigger. When a collider carrying an InteractiveObject enters, it
 * calls IsShotAt on that object with no shooter and this trigger's position.
 */
using UnityEngine;
using tactical.misc;

namespace tactical.triggers
{
	[RequireComponent(typeof(BoxCollider))]
	public class DetectPlayerTrigger : MonoBehaviour {
		
		private BoxCollider trigger;
		void Start() 
		{
			trigger = GetComponent<BoxCollider>();
			trigger.isTrigger = true;
		}

		void OnTriggerEnter(Collider col)
		{
			InteractiveObject curObj = col.GetComponent<InteractiveObject>();

			if(curObj != null)
			{
				curObj.IsShotAt(null, this.transform.position);
			}

		}

		void Update()
		{
		}

	}
}
