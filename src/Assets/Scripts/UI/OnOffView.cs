/*
 * Shows or hides the view by switching its GameObject on or off at once.
 */
namespace Assets.Scripts.UI {
	public class OnOffView : View {
		public override void Hide () {
			base.Hide();
			gameObject.SetActive(false);
		}

		public override void Show () {
			base.Show();
			gameObject.SetActive(true);
		}
	}
}
