// A plain stand-in for the Unity Ads service: ready once initialized with an id; Show prints the ad
// that it would show.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		internal static string appId;
		public static bool isSupported = true;
		public static bool allowPrecache;

		public static void Initialize (string id, bool testMode) { appId = id; }
		public static bool isReady (string zone = null) { return appId != null; }

		public static void Show (string zone = null, ShowOptions options = null) {
			Console.WriteLine ("ad shown: " + (zone ?? "interstitial"));
			options?.resultCallback?.Invoke (ShowResult.Finished);
		}
	}
}
