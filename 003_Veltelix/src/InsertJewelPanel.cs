using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Picks the stone to insert into an empty armor slot (Data.ArmorData, "slot", "stoneProvider"): one
/// row per owned stone and class that the armor can take; its button opens the stone's dialog to insert it.
/// </summary>
public class InsertJewelPanel : CaptionPanel
{
	private Scroll _scroll;

	protected override void CreateControls()
	{
		base.CreateControls();

		var stoneProvider = Data.Get<StoneProvider>(StoneProvider.STONE_PROVIDER_KEY);
		Caption = stoneProvider.TextProvider.StoneCollectionCaption;

		BackgroundControl bg = AddChild<BackgroundControl>();
		bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
		_scroll = bg.AddChild<Scroll>();
		bg.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12));

		FillList(stoneProvider);
	}

	private void FillList(StoneProvider stoneProvider)
	{
		Data.ArmorData armor = Data.ArmorData;
		int slot = Data.Get<int>("slot");

		// As in JewleryInsertButtons: one stone of each type per armor, of no higher class than it.
		var insertedTypes = new HashSet<int>();
		foreach (Data.ArmorStoneData stoneData in stoneProvider.GetArmorStonesData(armor))
			insertedTypes.Add(stoneData.Type);

		foreach (Data.StoneData stoneData in stoneProvider.GetStonesData())
		{
			if (insertedTypes.Contains(stoneData.Type))
				continue;

			foreach (KeyValuePair<MaterialClassType, int> pair in stoneData.Classes)
			{
				if (pair.Value <= 0 || pair.Key > armor.ClassType)
					continue;

				MaterialClassType classType = pair.Key;
				int type = stoneData.Type;
				var row = new TextWithOrnamentAndButton(string.Format("{0} ({1}) x{2}", stoneData.Stone.Name, stoneProvider.TextProvider.ClassName(classType), pair.Value), Language.Jewellery_Dialog.BtnInsert);
				row.Clicked += () =>
				{
					// The stone's dialog in its insert state holds the insert buttons, which close it and this panel.
					var data = new PanelData { ArmorData = armor };
					data.Set("state", JewelryInformationDialog.JewelryInformationState.Insert);
					data.Set("stone", stoneData.Stone);
					data.Set("class", classType);
					data.Set("classType", classType);
					data.Set("stoneType", type);
					data.Set("stoneSlot", slot);
					data.Set("heroArmor", !CoreBase.Game.User.Armor.ContainsKey(armor.Key));
					data.Set(StoneProvider.STONE_PROVIDER_KEY, stoneProvider);
					PanelManager.Instance.OpenPanel(typeof(JewelryInformationDialog), data);
				};
				_scroll.AddChild(row);
			}
		}
	}
}
