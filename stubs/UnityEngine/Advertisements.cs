// Stands in for the Unity Ads SDK (UnityEngine.Advertisements): no ad is ever ready, and showing one
// reports Failed, unless a test's own call makes an ad ready.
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
		/// <summary>Only a test's own call sets this.</summary>
		public static bool testAdReady;
		public static bool IsReady(string zone) { return testAdReady; }
		public static void Show(string zone, ShowOptions options)
		{
			ShowResult r = testAdReady ? ShowResult.Finished : ShowResult.Failed;
			if (options != null && options.resultCallback != null) options.resultCallback(r);
		}
	}
}
