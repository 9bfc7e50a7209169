// Stand-in for the Tapdaq ads SDK. Init raises TapdaqConfigLoaded on the next frame; a load makes
// that ad ready on the next frame and raises AdAvailable; showing a ready ad raises AdWillDisplay
// and AdDidDisplay, prints the ad, raises AdClosed on the next frame and uses the ad up. More apps likewise.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tapdaq {
	public class TDAdEvent {
		public string adType, tag;
		public TDAdEvent (string adType, string tag) { this.adType = adType; this.tag = tag; }
	}

	public static class TDCallbacks {
		public static event Action TapdaqConfigLoaded;
		public static event Action<TDAdEvent> AdAvailable, AdWillDisplay, AdDidDisplay, AdClosed;

		internal static void ConfigLoaded () { TapdaqConfigLoaded?.Invoke(); }
		internal static void Available (TDAdEvent e) { AdAvailable?.Invoke(e); }

		internal static void Display (TDAdEvent e) {
			AdWillDisplay?.Invoke(e);
			AdDidDisplay?.Invoke(e);
			Console.WriteLine("[ad] " + e.adType + " " + e.tag);
			Engine.NextFrame(() => AdClosed?.Invoke(e));
		}
	}

	public static class AdManager {
		const string Interstitial = "INTERSTITIAL", Video = "VIDEO", Rewarded = "REWARD_AD";
		static HashSet<(string, string)> ready = new HashSet<(string, string)>();
		static bool moreAppsReady;

		public static void Init () { Engine.NextFrame(TDCallbacks.ConfigLoaded); }

		static void Load (string type, string tag) {
			Engine.NextFrame(() => {
				ready.Add((type, tag));
				TDCallbacks.Available(new TDAdEvent(type, tag));
			});
		}

		static void Show (string type, string tag) {
			if (ready.Remove((type, tag))) {
				TDCallbacks.Display(new TDAdEvent(type, tag));
			} else {
				Console.WriteLine("[ad] " + type + " " + tag + " not ready");
			}
		}

		public static void LoadInterstitialWithTag (string tag) { Load(Interstitial, tag); }
		public static void LoadVideoWithTag (string tag) { Load(Video, tag); }
		public static void LoadRewardedVideoWithTag (string tag) { Load(Rewarded, tag); }
		public static bool IsInterstitialReadyWithTag (string tag) { return ready.Contains((Interstitial, tag)); }
		public static bool IsRewardedVideoReadyWithTag (string tag) { return ready.Contains((Rewarded, tag)); }
		public static void ShowInterstitial (string tag) { Show(Interstitial, tag); }
		public static void ShowVideo (string tag) { Show(Video, tag); }
		public static void ShowRewardVideo (string tag) { Show(Rewarded, tag); }
		public static void LaunchMediationDebugger () { Console.WriteLine("[ad] mediation debugger"); }
		public static void LoadMoreApps () { Engine.NextFrame(() => moreAppsReady = true); }
		public static bool IsMoreAppsReady () { return moreAppsReady; }
		public static void ShowMoreApps () { Console.WriteLine("[ad] more apps"); }
	}
}
