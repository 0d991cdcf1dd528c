/*
 * Lays out four jewel tiles in a row for the panel's armor. Each tile is resolved with an index
 * read from the list count before it is added, so the indices run from 1 to 4, together with the
 * armor data.
 */
using Data;
using System.Collections.Generic;

public class HeroSetArmorJewelBlock : DynamicControl
{
	private ArmorData _armorData;

	private readonly List<EnemyArmorJewelTile> _tiles = new List<EnemyArmorJewelTile>();

	public HeroSetArmorJewelBlock()
		: base("BuildingsPanel/Jewelry/Inlay/EnemyJewelBlock")
	{
		_layoutType = LayoutType.Horizontal;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		_armorData = Data.ArmorData;
		for (int i = 0; i < 4; i++)
		{
			EnemyArmorJewelTile enemyArmorJewelTile = IoCSetup.Resolve<EnemyArmorJewelTile>(_tiles.Count + 1, _armorData);
			_tiles.Add(enemyArmorJewelTile);
			AddChild(enemyArmorJewelTile);
		}
	}
}
