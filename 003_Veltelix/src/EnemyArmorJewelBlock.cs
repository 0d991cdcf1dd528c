/*
 * Lays out four stone slot tiles horizontally for the armor in Data. Each tile is resolved with a
 * one-based slot number and the same armor data.
 */
using System.Collections.Generic;

/// <summary>Класс контроллера для содержания слотов джевелов</summary>
public class EnemyArmorJewelBlock : DynamicControl
{
	private Data.ArmorData _armorData;
	private readonly List<EnemyArmorJewelTile> _tiles = new List<EnemyArmorJewelTile>();

	/// <summary>Конструктор</summary>
	public EnemyArmorJewelBlock()
		: base("BuildingsPanel/Jewelry/Inlay/EnemyJewelBlock")
	{
		_layoutType = LayoutType.Horizontal;
	}

	/// <summary>Создание элементов</summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		_armorData = Data.ArmorData;
		for (int i = 0; i < 4; i++)
		{
			// _tiles.Count + 1 yields ids 1 to 4; the tile treats id 4 as its rune slot.
			var tile = IoCSetup.Resolve<EnemyArmorJewelTile>(_tiles.Count + 1, _armorData);
			_tiles.Add(tile);
			AddChild(tile);
		}
	}
}
