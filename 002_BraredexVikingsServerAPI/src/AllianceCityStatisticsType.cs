/*
 * Counters for what a clan city receives and spends, named by source, activity and resource. Users
 * can deliver base resources, Ext resources and items, while conversion yields only the five Ext
 * resources and uses only the five base ones. Construction and exploration can each use base
 * resources, Ext resources and items. Values are implicit from Undefined at 0, so inserting a
 * member renumbers every later one.
 */
namespace Braredex.Vikings.Server.API
{
	public enum AllianceCityStatisticsType
	{
		Undefined,
		RecievedByUserStone,
		RecievedByUserWood,
		RecievedByUserFood,
		RecievedByUserMetal,
		RecievedByUserSilver,
		RecievedByUserStoneExt,
		RecievedByUserWoodExt,
		RecievedByUserFoodExt,
		RecievedByUserMetalExt,
		RecievedByUserSilverExt,
		RecievedByUserItems,
		RecievedByConversionStoneExt,
		RecievedByConversionWoodExt,
		RecievedByConversionFoodExt,
		RecievedByConversionMetalExt,
		RecievedByConversionSilverExt,
		UsedByConversionStone,
		UsedByConversionWood,
		UsedByConversionFood,
		UsedByConversionMetal,
		UsedByConversionSilver,
		UsedByConstructStone,
		UsedByConstructWood,
		UsedByConstructFood,
		UsedByConstructMetal,
		UsedByConstructSilver,
		UsedByConstructStoneExt,
		UsedByConstructWoodExt,
		UsedByConstructFoodExt,
		UsedByConstructMetalExt,
		UsedByConstructSilverExt,
		UsedByConstructItems,
		UsedByExploreStone,
		UsedByExploreWood,
		UsedByExploreFood,
		UsedByExploreMetal,
		UsedByExploreSilver,
		UsedByExploreStoneExt,
		UsedByExploreWoodExt,
		UsedByExploreFoodExt,
		UsedByExploreMetalExt,
		UsedByExploreSilverExt,
		UsedByExploreItems
	}
}
