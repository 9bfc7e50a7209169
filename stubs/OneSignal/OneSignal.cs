// Stand-in for the OneSignal push SDK: the init builder keeps the notification-opened handler;
// registering prints. PushServer is the host's stand-in for the push service opening a
// notification.
using System;
using System.Collections.Generic;

public static class OneSignal {
	public const string kOSSettingsAutoPrompt = "kOSSettingsAutoPrompt";
	internal static Action<OSNotificationOpenedResult> opened;

	public class Builder {
		public Builder HandleNotificationOpened (Action<OSNotificationOpenedResult> handler) {
			opened = handler;
			return this;
		}

		public Builder Settings (Dictionary<string, bool> settings) { return this; }

		public void EndInit () { }
	}

	public static Builder StartInit (string appId) { return new Builder(); }

	public static void RegisterForPushNotifications () { Console.WriteLine("[push] registered for push notifications"); }
}

public static class PushServer {
	public static void Open (Dictionary<string, object> additionalData) {
		OneSignal.opened?.Invoke(new OSNotificationOpenedResult { notification = new OSNotification { payload = new OSNotificationPayload { additionalData = additionalData } } });
	}
}

public class OSNotificationOpenedResult { public OSNotification notification; }
public class OSNotification { public OSNotificationPayload payload; }
public class OSNotificationPayload { public Dictionary<string, object> additionalData; }
