using System;

namespace Braredex.Vikings.Server.API.Dictionary {
	/// <summary>
	/// For table "Competitions".
	/// </summary>
	[Serializable]
	public enum CompetitionsType {
		/// <summary>
		/// Values match the "Competitions" table, so renumbering would make stored rows wrong.
		/// </summary>
		Undefined = 0,
		Solo = 1,
		Alliance = 2,
		Special = 3,
		Sale = 4,
		Monstr = 5,
		KingdomsBattle = 6,
        /// <summary>
        /// Each battle kind has a Special variant right after it: 6/7, 8/9 and 10/11.
        /// </summary>
        SpecialKingdomsBattle = 7,
		KingdomsBattleRevenge = 8,
        SpecialKingdomsBattleRevenge = 9,
        KingdomAllianceBattle = 10,
        SpecialKingdomAllianceBattle = 11
	}
}
