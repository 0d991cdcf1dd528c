/// <summary>
/// A skill as saved in a hero set (Data "setId"): described only, since a set's skills are not
/// upgraded one by one.
/// </summary>
public class HeroSetSkillDetailsPanel : HeroSkillDetailsPanel
{
	protected override void AddBlocks()
	{
	}
}
