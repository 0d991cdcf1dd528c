/*
 * A control that only loads its prefab and binds no data.
 */
namespace DignityInfoDialogs {
	public class DignityEffectText2 : DynamicControl {
		public DignityEffectText2() : base("Competitions/ThroneBattle/KingdomDignityInfo/DignityEffectText2") {
		}
	}
}
