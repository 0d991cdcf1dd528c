/*
 * Shows a warning block about the old kingdoms teleporter item and hides itself once the building
 * in the block's data passes level 5. CreateControls finds the item in the dictionary, sets its
 * icon and fills the description, then subscribes to building changes. Both BuildingChanged and
 * Clean unsubscribe.
 */
using EZData;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;
using UnityEngine;

public class DescriptionTeleportBlock : BaseBlock
{
	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

	private readonly Property<string> _privateDescriptionProperty = new Property<string>();

	public DescriptionTeleportBlock() : base("Blocks/DescriptionTeleportBlock")
	{
	}

	public Property<Texture2D> ImageProperty
	{
		get { return _privateImageProperty; }
	}

	public Texture2D Image
	{
		get { return ImageProperty.GetValue(); }
		set { ImageProperty.SetValue(value); }
	}

	public Property<string> DescriptionProperty
	{
		get { return _privateDescriptionProperty; }
	}

	public string Description
	{
		get { return DescriptionProperty.GetValue(); }
		set { DescriptionProperty.SetValue(value); }
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.BuildingManager.Changed -= this.BuildingChanged;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		DictionaryInfo.Item itemOldKingdom = null;
		// Scans every dictionary item. If several have the OldKingdomsTeleporter type, the last
		// one enumerated wins.
		foreach (KeyValuePair<int, DictionaryInfo.Item> v in CoreBase.Game.Dictionary.Items)
		{
			if (v.Value.Type == ItemType.OldKingdomsTeleporter)
			{
				itemOldKingdom = v.Value;
			}
		}

		SetImage(ImageProperty, itemOldKingdom.IconURL);
		string description = "[553615]" + Language.Stronghold_Dialog.AttentionForItemNoviceRelocation + "[-]";
		string red = "[8D0802][b]6[/b][-]";
		string hypermark = string.Format("[{1}][b]{0}[/b][-]", Language.Items.Name[itemOldKingdom.Id].Value, "8D0802");
		// The localised text gets two arguments: a bold red number and the bold red item name, all
		// inside a brown colour tag.
		Description = string.Format(description, red, hypermark);
		CoreBase.Game.BuildingManager.Changed += this.BuildingChanged;
	}

	private void BuildingChanged(UpdateTypes updateType, int id, List<string> changedKeys)
	{
		BuildingData buildingData = Data.Get<BuildingData>("buildingData");
		// Reads "buildingData" from the block's Data on each change. The block hides only on an
		// Update event when that building has Id 1 and a level above 5, e.g. at level 6.
		if (updateType == UpdateTypes.Update && buildingData != null && buildingData.Level > 5 && buildingData.Id == 1)
		{
			Visible = false;
			// The handler removes itself at once, so later building changes no longer reach this
			// block.
			CoreBase.Game.BuildingManager.Changed -= this.BuildingChanged;
		}
	}
}
