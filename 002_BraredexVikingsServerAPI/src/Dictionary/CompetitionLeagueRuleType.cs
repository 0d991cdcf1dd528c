/*
 * Names the two measures a competition league rule can use: power or castle level.
 */
namespace Braredex.Vikings.Server.API.Dictionary {
	public enum CompetitionLeagueRuleType {
		Undefined = 0,
		Power = 1,
		CastleLevel = 2,
	}
}
