using System.Collections.Generic;

/// <summary>
/// The jewel and rune slots of one of the player's armors (Data.ArmorData): four tiles, the fourth
/// the rune's, that insert into and take out of their slot, and show the armor again when the
/// storehouse or its wearer changes it.
/// </summary>
public class ArmorJewelBlock : DynamicControl
{
	private Data.ArmorData _armorData;
	private ArmorHumanDataProvider _armorHumanProvider;
	private readonly List<ArmorJewelTile> _tiles = new List<ArmorJewelTile>();

	public ArmorJewelBlock()
		: base("BuildingsPanel/Jewelry/Inlay/JewelBlock")
	{
		_layoutType = LayoutType.Horizontal;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		_armorData = Data.ArmorData;
		// Slot ids are one-based, as the tiles count them against the armor's slot count.
		for (int i = 0; i < 4; i++)
		{
			var tile = IoCSetup.Resolve<ArmorJewelTile>(_tiles.Count + 1, _armorData);
			_tiles.Add(tile);
			AddChild(tile);
		}
		UpdateBlockPosition();
		_armorHumanProvider = Data.Get<ArmorHumanDataProvider>("armorHumanProvider");
		_armorHumanProvider.ArmorChanged += HumanArmorChangedHandler;
		CoreBase.Game.CraftManager.ArmorChanged += CraftManagerOnArmorChanged;
	}

	public override void Clean()
	{
		base.Clean();
		_armorHumanProvider.ArmorChanged -= HumanArmorChangedHandler;
		CoreBase.Game.CraftManager.ArmorChanged -= CraftManagerOnArmorChanged;
	}

	private void UpdateView(Data.ArmorData armorData)
	{
		_armorData = armorData;
		foreach (ArmorJewelTile tile in _tiles)
			tile.UpdateView(armorData);
		UpdateBlockPosition();
	}

	private void UpdateBlockPosition()
	{
		bool isAnyTileButtonVisible = _tiles.Exists(tile => tile.IsButtonVisible);
		foreach (ArmorJewelTile tile in _tiles)
			tile.UpdateBlockPosition(isAnyTileButtonVisible);
	}

	private void CraftManagerOnArmorChanged(UpdateTypes type, Data.ArmorData data)
	{
		if (type == UpdateTypes.Update && data.UniqueId == _armorData.UniqueId)
			UpdateView(data);
	}

	/// <summary>
	/// The wearer's armors come anew, so the fresh copy of this piece is looked up among them.
	/// </summary>
	private void HumanArmorChangedHandler()
	{
		foreach (Data.ArmorData armor in _armorHumanProvider.HumanProvider.EquipArmors.List)
		{
			if (armor.UniqueId == _armorData.UniqueId)
				UpdateView(armor);
		}
	}
}
