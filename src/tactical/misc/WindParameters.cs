using UnityEngine;

namespace tactical.misc
{
	/// <summary>
	/// Wind of the scene that bullets drift with.
	/// </summary>
	public class WindParameters : MonoBehaviour
	{
		[SerializeField] private Vector3 windVector = new Vector3(0.1f, 0f, 0f);

		public Vector3 CurrentWindVector
		{
			get
			{
				return windVector;
			}
		}
	}
}
