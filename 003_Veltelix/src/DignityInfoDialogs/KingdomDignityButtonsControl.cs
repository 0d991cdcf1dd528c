/*
 * A one-button row whose back click returns to the previous panel.
 */
namespace DignityInfoDialogs {
	public class KingdomDignityButtonsControl : DynamicControl {
		public KingdomDignityButtonsControl() : base("Competitions/ThroneBattle/KingdomDignityInfo/KingdomDignityButtonsControl") {
		}

		public void BackClick() {
			PanelManager.Back();
		}
	}
}
