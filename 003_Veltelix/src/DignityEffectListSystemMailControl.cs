/// <summary>
/// The effects of the title a system mail is about, one item an effect.
/// </summary>
public class DignityEffectListSystemMailControl : SystemCommonBlock
{
	public DignityEffectListSystemMailControl(string prefabName = null) : base(string.IsNullOrEmpty(prefabName) ? "DignityEffectListBlock" : prefabName)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		DictionaryInfo.EffectDignity dignity;
		if (!CoreBase.Game.Dictionary.EffectDignities.TryGetValue(System.EffectDignityId, out dignity))
			return;
		foreach (EffectBonus bonus in dignity.Bonuses)
		{
			AddChild(new DignityEffectItem(bonus, true));
		}
	}
}
