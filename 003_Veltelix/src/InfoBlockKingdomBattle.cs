/// <summary>
/// The kingdom battle text block of a storyline event system mail.
/// </summary>
public class InfoBlockKingdomBattle : SystemCommonBlock
{
	public InfoBlockKingdomBattle() : base("InfoBlockKingdomBattle")
	{
	}
}
