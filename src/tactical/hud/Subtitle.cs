using UnityEngine;

namespace tactical.hud
{
	/// <summary>
	/// One narrator line: queued with the scene's SubtitleManager when its object is switched on.
	/// </summary>
	public class Subtitle : MonoBehaviour
	{
		[SerializeField]
		private string text;

		void OnEnable()
		{
			FindObjectOfType<SubtitleManager>().AddSubtitle(text);
		}
	}
}
