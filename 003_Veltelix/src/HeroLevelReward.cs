/// <summary>
/// A DynamicControl created with a null prefab name and no members of its own.
/// </summary>
public class HeroLevelReward : DynamicControl
{
	public HeroLevelReward()
		: base(null)
	{
	}
}
