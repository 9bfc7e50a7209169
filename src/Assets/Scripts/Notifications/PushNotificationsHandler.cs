/*
 * Initialises OneSignal when this persistent singleton starts, with automatic prompting off, and
 * routes opened notifications to HandlePushNotification. A notification whose additional data has
 * a "VALUE" entry adds that integer to the stored total game score. It then shows the amount on a
 * newly instantiated reward panel.
 */
using Assets.Scripts.Utilities.DesignPatterns.Singleton;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.Scripts.Notifications
{
    public class PushNotificationsHandler : PersistentSingletonBehaviour<PushNotificationsHandler>
    {
        [SerializeField] private GameObject notifRewardPanelPrefab;

        private void Start()
        {
            OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID")
                .HandleNotificationOpened(HandlePushNotification)
                .Settings(new Dictionary<string, bool>() { { OneSignal.kOSSettingsAutoPrompt, false } })
                .EndInit();
            OneSignal.RegisterForPushNotifications();
        }

        public void HandlePushNotification(OSNotificationOpenedResult result)
        {
            if (result.notification.payload.additionalData.ContainsKey("VALUE"))
            {
                // If the value is not an integer string, int.Parse throws before the panel is
                // created or the score changes.
                int value = int.Parse(result.notification.payload.additionalData["VALUE"].ToString());
                NotificationRewardPanel rewardPanel = Instantiate(notifRewardPanelPrefab)
                    .GetComponent<NotificationRewardPanel>();
                // The score is written before the panel is shown, so the reward counts even if the
                // panel never appears.
                PlayerPrefs.SetInt(GameOverController.kTotalGameScore, PlayerPrefs.GetInt(GameOverController.kTotalGameScore) + value);
                rewardPanel.Show(value);
            }
        }

        public override void Awake()
        {
            base.Awake();
        }
    }
}
