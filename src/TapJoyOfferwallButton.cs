using TapjoyUnity;
using TheNextFlow.UnityPlugins;
using UnityEngine;

/// <summary>
/// Creates the "Free Coins" placement and asks for content on enable, or waits for the connect
/// event if Tapjoy is not connected yet.
/// </summary>
public class TapJoyOfferwallButton : MonoBehaviour {
	TJPlacement placement;

	private void OnEnable() {
		if (!Tapjoy.IsConnected) {
			Tapjoy.OnConnectSuccess += Tapjoy_OnConnectSuccess;
		} else {
			placement = TJPlacement.CreatePlacement ("Free Coins");
			placement.RequestContent ();
		}
	}

	private void OnDisable() {
		Tapjoy.OnConnectSuccess -= Tapjoy_OnConnectSuccess;
	}

	void Tapjoy_OnConnectSuccess () {
		placement = TJPlacement.CreatePlacement ("Free Coins");
		placement.RequestContent ();
		// Unsubscribes after the first connect, so the placement is created and requested only
		// once.
		Tapjoy.OnConnectSuccess -= Tapjoy_OnConnectSuccess;
	}

	public void ShowOfferwall () {
		if (!Tapjoy.IsConnected) {
			MobileNativePopups.OpenAlertDialog ("Oops!", "Offerwall is not ready. Check your connection and try again later", "Okay", () => {});
			return;
		}

		if (placement.IsContentReady ()) {
			placement.ShowContent ();
		} else {
			// The handler shows the ad once content arrives, then unsubscribes; it is subscribed once
			// however many taps come first, so the ad shows once.
			TJPlacement.OnContentReady -= Show;
			TJPlacement.OnContentReady += Show;
			placement.RequestContent ();
		}
	}

	void Show (TJPlacement placement) {
		placement.ShowContent ();
		TJPlacement.OnContentReady -= Show;
	}
}
