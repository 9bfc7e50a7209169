// Stand-in for the Tapjoy offerwall SDK. Install connects on the next frame, asking the game's
// TapjoyRuntimeCallbacks for the Fyber user id; placements get their
// content on the next frame, print when shown and are dismissed on the next frame; GetCurrencyBalance answers on the next frame
// (first OnEarnedCurrency with the growth since the last answer). OfferServer is the host's
// stand-in for the offer server crediting the balance.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TapjoyUnity {
	public static class Tapjoy {
		const string Currency = "Coins";
		static int lastBalance;
		internal static int balance;

		public static bool IsConnected { get; private set; }
		public static event Action OnConnectSuccess, OnConnectFailure;
		public static event Action<string, int> OnEarnedCurrency, OnGetCurrencyBalanceResponse;
		public static event Action<string> OnGetCurrencyBalanceResponseFailure;

		internal static void Connect () {
			Type callbacks = AppDomain.CurrentDomain.GetAssemblies()
				.Where(a => a.GetReferencedAssemblies().Any(r => r.Name == typeof(Tapjoy).Assembly.GetName().Name))
				.SelectMany(a => a.GetTypes()).First(t => t.IsSubclassOf(typeof(TapjoyRuntimeCallbacks)) && !t.IsAbstract);
			string userId = ((TapjoyRuntimeCallbacks)Activator.CreateInstance(callbacks)).GetFyberUserId();
			Console.WriteLine("[tapjoy] Fyber user id: '" + userId + "'");
			IsConnected = true;
			OnConnectSuccess?.Invoke();
		}

		public static void GetCurrencyBalance () {
			Engine.NextFrame(() => {
				if (!IsConnected) {
					OnGetCurrencyBalanceResponseFailure?.Invoke("Tapjoy is not connected");
					return;
				}
				int growth = balance - lastBalance;
				lastBalance = balance;
				if (growth > 0) {
					OnEarnedCurrency?.Invoke(Currency, growth);
				}
				OnGetCurrencyBalanceResponse?.Invoke(Currency, balance);
			});
		}
	}

	public static class OfferServer {
		public static void Credit (int amount) { Tapjoy.balance += amount; }
	}

	public class TJPlacement {
		readonly string name;
		bool ready;

		public static event Action<TJPlacement> OnRequestSuccess, OnContentReady, OnContentShow, OnContentDismiss;
		public static event Action<TJPlacement, string> OnRequestFailure;

		TJPlacement (string name) { this.name = name; }

		public static TJPlacement CreatePlacement (string name) { return new TJPlacement(name); }

		public void RequestContent () {
			Engine.NextFrame(() => {
				ready = true;
				OnRequestSuccess?.Invoke(this);
				OnContentReady?.Invoke(this);
			});
		}

		public bool IsContentReady () { return ready; }

		public void ShowContent () {
			ready = false;
			OnContentShow?.Invoke(this);
			Console.WriteLine("[offerwall] " + name);
			Engine.NextFrame(() => OnContentDismiss?.Invoke(this));
		}
	}

	public abstract class TapjoyRuntimeCallbacks {
		public abstract string GetFyberUserId ();
	}
}

namespace TapjoyUnity.Internal {
	public static class ApiBindingAndroid {
		public static void Install () { Engine.NextFrame(Tapjoy.Connect); }
	}

	public static class UnityDependency {
		public static Func<int> sceneCount;
		public static Func<int, Scene> GetSceneAt;
		public static Func<object, string> ToJson;

		public static void OnSceneLoaded (Scene scene, int buildIndex, string name, string path, int mode) {
			Console.WriteLine("[tapjoy] scene loaded: " + name + " (" + buildIndex + ")");
		}

		public static void OnSceneUnloaded (Scene scene, int buildIndex, string name, string path) {
			Console.WriteLine("[tapjoy] scene unloaded: " + name + " (" + buildIndex + ")");
		}
	}
}
