/*
 * Writes a reward amount into the text's "X" placeholder, then shows the panel. Hide closes the
 * View and stops every child particle system.
 */
using Assets.Scripts.UI;
using Assets.Scripts.Utilities.DesignPatterns;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Notifications
{
    public class NotificationRewardPanel : SingleBehaviour<NotificationRewardPanel>
    {
        [SerializeField] private Text amountField;

        [SerializeField] private View view;

        private CanvasGroup cg;

        private void Awake()
        {
            cg = GetComponent<CanvasGroup>();
        }

        public void Show(int value)
        {
            // The placeholder is replaced in the text itself, so a second Show on the same
            // instance finds no "X" to replace.
            amountField.text = amountField.text.Replace("X", value.ToString());

            view.Show();
        }

        public void Hide()
        {
            this.view.Hide();
            foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
                particle.Stop();
        }
    }
}
