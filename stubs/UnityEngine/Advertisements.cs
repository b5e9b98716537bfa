// Stand-in for the ad service: an ad is always ready, and showing one reports a viewer who
// watched it to the end. No ad is fetched or shown.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool IsReady () { return true; }

		public static void Show (string placementId, ShowOptions showOptions)
		{
			showOptions.resultCallback?.Invoke (ShowResult.Finished);
		}
	}
}
