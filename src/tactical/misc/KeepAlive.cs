/*
 * Keeps this GameObject alive across scene loads.
 */
using UnityEngine;

namespace tactical.misc {
	public class KeepAlive : MonoBehaviour {
		private void Awake() {
			DontDestroyOnLoad( transform.gameObject );
		}
	}
}
