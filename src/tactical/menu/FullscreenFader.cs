using System;
using UnityEngine;

namespace tactical.menu
{
	/// <summary>
	/// Full-screen black cover. FadeOut reveals the scene, FadeIn covers it and then calls back.
	/// Fades run on unscaled time, so they also work while the game is frozen (time scale 0). A
	/// scene without a fader gets one on the first fade; a new fader starts covered.
	/// </summary>
	public class FullscreenFader : MonoBehaviour
	{
		private static FullscreenFader instance = null;

		/// <summary>
		/// 1 = fully covered, 0 = scene fully visible.
		/// </summary>
		private float alpha = 1f;
		private float targetAlpha = 1f;
		private float fadeDuration;
		private Action onFadedIn;

		/// <summary>
		/// True when nothing covers the scene any more.
		/// </summary>
		public static bool IsFadedOut
		{
			get { return instance == null || instance.alpha <= 0f; }
		}

		private static FullscreenFader Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject go = new GameObject();
					go.name = "FullscreenFader";
					instance = go.AddComponent<FullscreenFader>();
				}
				return instance;
			}
		}

		void Awake()
		{
			instance = this;
		}

		/// <summary>
		/// Reveals the scene over duration seconds, starting from the current cover.
		/// </summary>
		public static void FadeOut(float duration)
		{
			FullscreenFader fader = Instance;
			fader.onFadedIn = null;
			fader.StartFade(0f, duration);
		}

		/// <summary>
		/// Covers the scene over duration seconds, then calls onFadedIn once.
		/// </summary>
		public static void FadeIn(float duration, Action onFadedIn)
		{
			FullscreenFader fader = Instance;
			fader.onFadedIn = onFadedIn;
			fader.StartFade(1f, duration);
		}

		private void StartFade(float target, float duration)
		{
			targetAlpha = target;
			fadeDuration = duration;
		}

		void Update()
		{
			if (alpha != targetAlpha)
			{
				float step = Time.unscaledDeltaTime / fadeDuration;
				if (targetAlpha > alpha)
				{
					alpha = Mathf.Clamp(alpha + step, 0f, targetAlpha);
				}
				else
				{
					alpha = Mathf.Clamp(alpha - step, targetAlpha, 1f);
				}
			}

			// The callback is cleared before it runs, so a callback that starts a new fade keeps
			// its own.
			if (alpha >= 1f && onFadedIn != null)
			{
				Action callback = onFadedIn;
				onFadedIn = null;
				callback();
			}
		}
	}
}
