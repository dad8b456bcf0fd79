using UnityEngine;

namespace tactical.misc
{
	/// <summary>
	/// Wind of the scene that bullets drift with. The base wind swells and drops by gustStrength
	/// (a fraction of it) over gustPeriod seconds.
	/// </summary>
	public class WindParameters : MonoBehaviour
	{
		[SerializeField] private Vector3 windVector = new Vector3(0.1f, 0f, 0f);
		[SerializeField] private float gustStrength = 0f;
		[SerializeField] private float gustPeriod = 5f;

		public Vector3 CurrentWindVector
		{
			get
			{
				float gust = gustStrength * Mathf.Sin(2f * Mathf.PI * Time.time / gustPeriod);
				return windVector * (1f + gust);
			}
		}
	}
}
