using UnityEngine;

namespace tactical.misc
{
	/// <summary>
	/// Pool of reusable objects. An object whose time is up comes back here instead of being
	/// destroyed: it waits inactive below the pool until it is used again.
	/// </summary>
	public class GameObjectPool : MonoBehaviour
	{
		public void ReturnPooledObj(GameObject obj)
		{
			obj.SetActive(false);
			obj.transform.SetParent(transform);
		}
	}
}
