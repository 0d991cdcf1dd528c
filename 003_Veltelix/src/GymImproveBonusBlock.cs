/// <summary>
/// What the unit improvement (Data "improverId") gives now and at its next level, and the rewards
/// of that level: hero and counselor experience and power.
/// </summary>
public class GymImproveBonusBlock : BonusBlock
{
	protected override void CreateControls()
	{
		base.CreateControls();
		UnitsImproveUpdate();
	}

	protected override void UnitsImproveUpdate()
	{
		base.UnitsImproveUpdate();
		if (Data == null)
			return;
		DictionaryInfo.UnitImprove improve;
		if (!CoreBase.Game.Dictionary.UnitImproves.TryGetValue(Data.Get<int>("improverId"), out improve))
		{
			Visible = false;
			return;
		}
		CleanChilds();
		Caption = Language.Researches_Dialog.Bonuses;
		int level = DataHelper.GetUserUnitImproveLevel(improve);
		foreach (ResearchBonusType type in new[] { ResearchBonusType.Value, ResearchBonusType.Xp, ResearchBonusType.CounselorXp, ResearchBonusType.Power })
			AddChild(new Row(improve, level, type));
	}

	private class Row : GymImproveBonusItem
	{
		public Row(DictionaryInfo.UnitImprove improve, int level, ResearchBonusType type)
			: base(improve, level, type)
		{
		}
	}
}
