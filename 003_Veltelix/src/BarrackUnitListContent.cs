/*
 * Adds a tile for every dictionary unit that the panel's city holds at least one of, in the
 * dictionary's own order. When no unit qualifies, it shows the no-forces message instead. The
 * border hooks are empty here, for subclasses to fill.
 */
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The army tab of the barracks: a tile for each unit the city holds.
/// </summary>
public class BarrackUnitListContent : BuildingContentControl
{
	protected Scroll _scroll;

	public BarrackUnitListContent()
		: base("EmptyControlWithBackground")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddTopBorder();
		_scroll = AddChild(new Scroll());
		foreach (DictionaryInfo.Unit unit in CoreBase.Game.Dictionary.Units.Values)
		{
			var data = DataHelper.GetUnitById(unit.Id, Data.CityId);
			if (data != null && data.Count > 0)
				_scroll.AddChild(IoCSetup.Resolve<BarrackUnitListItem>(unit));
		}
		// Zero children means no unit passed the count check, so the message takes the place of
		// the list.
		if (_scroll.ChildCount == 0)
			_scroll.AddChild(IoCSetup.Resolve<HospitalMessageBlock>(Language.CommandCenter_Dialog.NoForces));
		AddBottomBorder();
	}

	protected virtual void AddTopBorder()
	{
	}

	protected virtual void AddBottomBorder()
	{
	}
}
