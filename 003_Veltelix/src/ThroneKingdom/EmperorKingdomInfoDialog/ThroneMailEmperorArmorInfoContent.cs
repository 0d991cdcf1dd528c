/*
 * An internal class with only an empty constructor and no state.
 */
namespace ThroneKingdom.EmperorKingdomInfoDialog {
	internal class ThroneMailEmperorArmorInfoContent {
		public ThroneMailEmperorArmorInfoContent() {
		}
	}
}
