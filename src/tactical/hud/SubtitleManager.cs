using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace tactical.hud
{
	/// <summary>
	/// Shows narrator subtitles one after another, each for secondsPerSubtitle seconds of
	/// unscaled time (the summary freezes game time).
	/// </summary>
	public class SubtitleManager : MonoBehaviour
	{
		[SerializeField]
		private Text subtitleText;
		[SerializeField]
		private float secondsPerSubtitle = 3f;

		private Queue<string> waitingSubtitles = new Queue<string>();
		private float timeLeft;

		/// <summary>
		/// Queues a subtitle behind the ones already waiting.
		/// </summary>
		public void AddSubtitle(string text)
		{
			waitingSubtitles.Enqueue(text);
		}

		/// <summary>
		/// True while a subtitle is shown or queued.
		/// </summary>
		public bool HaveSubtitlesWaiting()
		{
			return waitingSubtitles.Count > 0 || timeLeft > 0f;
		}

		void Update()
		{
			if (timeLeft > 0f)
			{
				timeLeft -= Time.unscaledDeltaTime;
				if (timeLeft <= 0f)
				{
					subtitleText.text = string.Empty;
				}
			}

			if (timeLeft <= 0f && waitingSubtitles.Count > 0)
			{
				subtitleText.text = waitingSubtitles.Dequeue();
				timeLeft = secondsPerSubtitle;
			}
		}
	}
}
