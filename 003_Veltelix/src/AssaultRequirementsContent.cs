/// <summary>
/// The conditions of a joint onslaught: a military block in the city and a clan.
/// </summary>
public class AssaultRequirementsContent : WorldLocationTextBlock
{
	public AssaultRequirementsContent() : base(Language.Message.ForCreateOnslaughtOrJoinNeedWarBloc, "Assault/AssaultRequirementsContent")
	{
	}
}
