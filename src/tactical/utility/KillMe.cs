/*
 * Removes its object lifeTime seconds after Start: it hands the object back to myPool when one is
 * set, and otherwise destroys it.
 */
using UnityEngine;
using tactical.misc;

namespace tactical.utility{
	
	public class KillMe : MonoBehaviour {
		
		
		[SerializeField]private float lifeTime = 1f;
		public float LifeTime {
			get {
				return lifeTime;
			}
			set {
				lifeTime = value;
			}
		}
		
		[HideInInspector]
		public GameObjectPool myPool;

		private float timer;
		
		void Start () {
			timer = lifeTime;
		}
		
		// Update is called once per frame
		void Update () 
		{
			timer -= Time.deltaTime;
			if(timer <= 0f){
                // The timer is reset before the object is returned because Start runs only once
                // per component, so a pooled object taken out again counts down a full lifeTime
                // anew.
                timer = lifeTime;
				if(myPool)
                    myPool.ReturnPooledObj(this.gameObject);
				else
					Destroy(this.gameObject);

			}
		}
		
	}
}
