// Stand-in for UnityEngine.Advertisements.Advertisement (Unity Ads): placements are ready once the service is initialised; a shown ad ends on the next frame, Finished unless a test's own call picks Skipped or Failed.
using System;
using System.Collections;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static void Initialize(string gameId)
		{
			AdPlayer.Instance.gameId = gameId;
		}

		public static bool IsReady()
		{
			return IsReady(null);
		}

		// Every placement (null: the default one) is ready once the service is initialised.
		public static bool IsReady(string placementId)
		{
			return AdPlayer.Instance.gameId != null;
		}

		public static void Show(ShowOptions showOptions)
		{
			Show(null, showOptions);
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			AdPlayer.Instance.Play(showOptions);
		}

		// Test hook: how the next shown ad ends.
		public static void SetNextResult(ShowResult result)
		{
			AdPlayer.Instance.nextResult = result;
		}
	}

	// The ad service's hidden object: holds its state and plays an ad for one frame.
	internal class AdPlayer : Stubs.ServiceObject<AdPlayer>
	{
		internal string gameId;
		internal ShowResult nextResult = ShowResult.Finished;

		internal void Play(ShowOptions showOptions)
		{
			ShowResult result = gameId != null ? nextResult : ShowResult.Failed;
			nextResult = ShowResult.Finished;
			StartCoroutine(PlayAd(result, showOptions));
		}

		private IEnumerator PlayAd(ShowResult result, ShowOptions showOptions)
		{
			yield return null;
			if (showOptions != null && showOptions.resultCallback != null)
			{
				showOptions.resultCallback(result);
			}
		}
	}
}
