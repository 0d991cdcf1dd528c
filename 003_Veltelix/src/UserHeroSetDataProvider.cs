/*
 * Reads hero data from the current city's hero, but takes skill levels from the saved set chosen
 * by id. InstanceForSetId resolves the provider through the IoC container.
 */
using System.Collections.Generic;
using Data;

public class UserHeroSetDataProvider : HeroDataProviderBase
{
	private int _setId; 

	public UserHeroSetDataProvider(int setId) 
	{
		_setId = setId;
	}
	public override Dictionary<int, int> SkillsLevels => HeroData.Sets[_setId].Skills;

	protected override HeroData HeroData => CoreBase.Game.User.CurrentCity.Hero;

	public static UserHeroSetDataProvider InstanceForSetId(int setId) 
	{
		return IoCSetup.Resolve<UserHeroSetDataProvider>(setId);
	}
}
