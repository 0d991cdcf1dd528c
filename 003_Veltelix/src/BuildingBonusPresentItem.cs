 /// <summary>
 /// Shows a building-level present as a bonus row, filling its count, item name and chest icon
 /// after the base update once Data is set.
 /// </summary>
 public class BuildingBonusPresentItem : BonusBlockItem
 {
	private DictionaryInfo.BuildingLevelPresent _present;

	public BuildingBonusPresentItem(DictionaryInfo.BuildingLevelPresent present)
	{
		_present = present;
		BottomLineVisible = true;
	}

	protected override void UpdateControls()
	{
		base.UpdateControls();

		if (Data == null) return;
		// Other present types keep whatever the base update set.
		if (_present.Type == Braredex.Vikings.Server.API.Dictionary.PresentType.PresentItem)
		{
			var item = CoreBase.Game.Dictionary.Items[_present.ItemId];
			CurrentBonusValue = GetStringByValueType(_present.Count, 0, BonusValueType.None, false, true);
			BonusText = Language.Items.Name[item.Id];
			BonusIconName = "icon_58_sunduk";
		}
	}
}
