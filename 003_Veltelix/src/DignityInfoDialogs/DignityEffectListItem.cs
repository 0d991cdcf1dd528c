/*
 * An empty control that passes a null prefab name to its base.
 */
namespace DignityInfoDialogs {
	public class DignityEffectListItem : DynamicControl {
		public DignityEffectListItem() : base(null) {
		}
	}
}
