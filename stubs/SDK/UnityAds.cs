// Stand-in for Unity Ads (namespace UnityEngine.Advertisements): ready (unless a test turns the
// fill off, StandIns.NoAdFillForTest); a shown ad is watched to the end (ShowResult.Finished).
using System;
using UnityStandIn;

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
		public static bool IsReady()
		{
			return !StandIns.NoAdFillForTest;
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Debug.Log("Video ad shown: " + placementId);
			showOptions?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
