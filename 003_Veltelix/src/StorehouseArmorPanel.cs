/*
 * Captioned detail panel for one stored armor. It reads the dictionary armor and the user's
 * ArmorData from Data, and stacks the description, characteristics and destroy blocks in a scroll
 * inside a background. It closes itself whenever the craft manager reports an armor change.
 */
using Data;
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;
using DictionaryInfo;

public class StorehouseArmorPanel : CaptionPanel
{
	#region Fields.

	private Scroll _scroll;
	private BackgroundControl _background;

	#endregion //Fields.

	#region Properties.

	public override Point PreferableSize
	{
		get
		{
			return new Point(768, 0);
		}
	}

	DictionaryInfo.Armor _armor;
	ArmorData _armorData;

	#endregion //Properties.

	#region Constructor.

	/// <summary>
	/// Initializes a new instance of the <see cref="StorehouseArmorPanel"/>.
	/// </summary>
	public StorehouseArmorPanel()
	{
	}

	#endregion Constructor.

	#region Methods.

	protected override void CreateControls()
	{
		base.CreateControls();
		// Data must hold both "armor" and "armorData"; the caption uses the armor's name.
		this._armor = this.Data.Get<DictionaryInfo.Armor>("armor");

		this.Caption = this._armor.Name;
		this._armorData = this.Data.Get<ArmorData>("armorData");

		// The scroll and background are created before AddBlocks, because ScrollAddChild and
		// BackgroundAddChild use them.
		this._scroll = new Scroll();
		this._background = new BackgroundControl();
		this.AddChild(this._background);
		BackgroundAddChild(new VBottomBorderSpacingControl(15));
		BackgroundAddChild(this._scroll);
		BackgroundAddChild(new VBottomBorderSpacingControl(15));
		AddBlocks();
		// Clean removes this subscription. Any ArmorChanged event, whatever its type or armor,
		// runs PanelManager.Back.
		CoreBase.Game.CraftManager.ArmorChanged += ArmorChangeHandler;
	}

	void ArmorChangeHandler(UpdateTypes type, ArmorData data)
	{
		PanelManager.Back();
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.CraftManager.ArmorChanged -= ArmorChangeHandler;
	}

	private void AddBlocks()
	{
		AddArmorCharacteristicsBlocks();
	}

	private void AddArmorCharacteristicsBlocks()
	{
		ScrollAddChild(new StorehouseArmorDescriptionBlock(this._armor));
		ScrollAddChild(new StorehouseArmorCharacteristicBlock(this._armor));
		ScrollAddChild(new StorehouseArmorDestroyBlock(this._armorData));
	}

	private void ScrollAddChild(DynamicControl control)
	{
		this._scroll.AddChild(control);
	}

	private void BackgroundAddChild(DynamicControl control)
	{
		this._background.AddChild(control);
	}

	#endregion Methods.
}
