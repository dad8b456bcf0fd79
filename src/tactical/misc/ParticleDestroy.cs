using UnityEngine;

namespace tactical.misc
{
	/// <summary>
	/// Removes its object once the particle system has no live particles left.
	/// </summary>
	public class ParticleDestroy : MonoBehaviour {
		private ParticleSystem particleSystemComponent;
		// Use this for initialization
		void Start () {
			particleSystemComponent = GetComponent<ParticleSystem> ();
		}
		
		// Update is called once per frame
		void Update () {
			// IsAlive includes child systems, so the object waits for them too.
			if(!particleSystemComponent.IsAlive())
			{
				Destroy(this.gameObject);
			}
		}
	}
}
