using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The training tab of the barracks: the training in progress, then a tile for each unit of the
/// player's cities, in the dictionary's order.
/// </summary>
public class BarrackTrainContent : BuildingContentControl
{
	protected Scroll _scroll;

	public BarrackTrainContent()
		: base("EmptyControlWithBackground")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddTopBorder();
		_scroll = AddChild(new Scroll());
		_scroll.AddChild(new BarrackTrainingProgressBlock());

		var units = new List<DictionaryInfo.Unit>();
		foreach (DictionaryInfo.Unit unit in CoreBase.Game.Dictionary.Units.Values)
		{
			if (unit.CityType == CityType.Player || unit.CityType == CityType.Undefined)
				units.Add(unit);
		}
		units.Sort((a, b) => a.SortId.CompareTo(b.SortId));
		foreach (DictionaryInfo.Unit unit in units)
		{
			AddSeparator();
			_scroll.AddChild(IoCSetup.Resolve<BarrackUnitListItem>(unit));
		}
	}

	protected virtual void AddTopBorder()
	{
	}

	protected virtual void AddSeparator()
	{
	}
}
