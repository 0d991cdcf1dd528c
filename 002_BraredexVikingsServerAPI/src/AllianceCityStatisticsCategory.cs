/*
 * Groups clan city statistics by user, conversion, construction and exploration activity.
 */
namespace Braredex.Vikings.Server.API
{
	public enum AllianceCityStatisticsCategory
	{
		Undefined,
		User,
		Conversion,
		Construct,
		Explore
	}
}
