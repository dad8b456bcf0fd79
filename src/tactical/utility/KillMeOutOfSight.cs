/*
 * Removes its object once lifeTime has run out and the object is off screen. It destroys the
 * object or, when dontKillDeactivate is set, only deactivates it.
 */
using UnityEngine;

namespace tactical.utility{
	public class KillMeOutOfSight : MonoBehaviour {
		
		
		[SerializeField]private float lifeTime = 1f;
		public float LifeTime {
			get {
				return lifeTime;
			}
			set {
				lifeTime = value;
			}
		}

		[SerializeField] private bool dontKillDeactivate = false;
		
		
		
		void Start ()
		{

		}
		
		// Update is called once per frame
		void Update () {
			// lifeTime itself is counted down, so LifeTime reads the time left, not the original
			// duration.
			lifeTime -= Time.deltaTime;
			
			if(lifeTime <= 0f){
				Vector3 posOnScreen = Camera.main.WorldToViewportPoint(this.transform.position);
				
				// Visible means in front of Camera.main (z > 0) and within a 0.2 margin around the
				// viewport: x = 1.1 still counts as visible, while x = 1.3 does not.
				bool isVisible = ( posOnScreen.z > 0 && posOnScreen.x > -0.2f && posOnScreen.x < 1.2f && posOnScreen.y > -0.2 && posOnScreen.y < 1.2 );
				if(!isVisible)
				{
					if(!dontKillDeactivate)
						Destroy(gameObject);
					else
						gameObject.SetActive(false);
				}
				
			}
		}
		
	}
}
