/*
 * Counts down a PlayerPrefs counter on each Check and shows the permission popup when it reaches
 * zero. The buttons reset the counter: "not now" brings the popup back two checks later, while
 * "yes" and "never" push it 10000 checks away. "Yes" also registers with OneSignal.
 */
using Assets.Scripts.UI;
using Assets.Scripts.Utilities.DesignPatterns;
using UnityEngine;

namespace Assets.Scripts.Notifications
{
    public class NotificationPermissionPopup : SingleBehaviour<NotificationPermissionPopup>
    {
        [SerializeField] private View view;

        public void Check()
        {
            // A missing key reads as 1, so the very first Check decrements it to 0 and shows the
            // popup.
            int toNotifPopup = PlayerPrefs.GetInt("toNotifPopup", 1);
            toNotifPopup--;
            PlayerPrefs.SetInt("toNotifPopup", toNotifPopup);

            bool show = (toNotifPopup == 0);
            if (show)
            {
                Show();
            }
        }

        public void Show()
        {
            view.Show();
        }

        public void Hide()
        {
            this.view.Hide();

            foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
                particle.Stop();
        }

        public void OnYes()
        {
            OneSignal.RegisterForPushNotifications();
            PlayerPrefs.SetInt("toNotifPopup", 10000);
            Hide();
        }

        public void OnNotNow()
        {
            PlayerPrefs.SetInt("toNotifPopup", 2);
            Hide();
        }

        public void OnNever()
        {
            PlayerPrefs.SetInt("toNotifPopup", 10000);
            Hide();
        }
    }
}
