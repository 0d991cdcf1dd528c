/// <summary>
/// Every prize of a boss's lair: the lair's block on the map shows three of them and its More button opens this
/// one.
/// </summary>
public class BossMonsterLairDetailsBlock : DialogControl
{
	public BossMonsterLairDetailsBlock() : base("World/Monsters/BossMonsterLairDetailsBlock")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		var presents = Data.WorldLocation.Data.MonsterPresents;
		for (int i = 0; i < presents.Count; i++)
		{
			AddChild(new MonsterItem(presents[i], true));
		}
	}
}
