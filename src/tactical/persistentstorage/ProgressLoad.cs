/*
 * Calls StorageManager.Instance.LoadData2(true) once, when the component starts.
 */
using UnityEngine;

namespace tactical.persistentstorage
{
	public class ProgressLoad : MonoBehaviour {
		
		void Start () {
			StorageManager.Instance.LoadData2(true);
		}	
	}
}
