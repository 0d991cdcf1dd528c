/*
 * Server error codes numbered from 1, so the enum's default 0 matches no named member. Later
 * values are implicit, and inserting one renumbers all that follow.
 */
namespace Braredex.Vikings.Server.API
{
	public enum CommonError
	{
		Internal = 1,
		Version,
		Token,
		Parameters,
		ServerId,
		DictionaryVersion,
		ChangeTypeNotImplemented,
		LandNotFound,
		ParseError,
		UpdateWorld,
		RatingTypesNotImplemented,
		KingdomNotFound,
		StatisticType,
		FacebookIdEmpty,
		WonderState,
		UserNotFound,
		MonsterInfoNotFound,
		HeroLevelNotFound,
		TimerType,
		StrangeRequest,
		LokiChestNotFound,
		CacheType,
		ServerNotReady
	}
}
