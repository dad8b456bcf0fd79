using UnityEngine;

namespace tactical.sound
{
	/// <summary>
	/// Counts the environmental noise sources that are active (for example to mask gunshots).
	/// Every AddNoise is paired with a RemoveNoise.
	/// </summary>
	public class EnvironmentNoise : MonoBehaviour
	{
		private int noiseCount;

		/// <summary>
		/// Number of noise sources active now.
		/// </summary>
		public int NoiseCount
		{
			get { return noiseCount; }
		}

		public void AddNoise()
		{
			noiseCount++;
		}

		public void RemoveNoise()
		{
			noiseCount--;
		}
	}
}
