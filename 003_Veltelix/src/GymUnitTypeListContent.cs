using System;
using System.Collections.Generic;
using System.Linq;
using DictionaryInfo;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class GymUnitTypeListContent : DynamicControl
{
	protected Scroll _scroll;
	
	protected GymUnitTypeListContent() : base("EmptyControl")
	{
	}

	public event ParameterHandler<UnitType> Clicked;

	protected virtual void TopSpacing()
	{
        this.AddChild(new VBorderSpacingControl(14));
	}

	protected virtual void BottomSpacing()
	{
        this.AddChild(new VBorderSpacingControl(11));
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		IsFlexibleHeight = IsFlexibleWidth = true;
		TopSpacing();

        _scroll = this.AddChild<Scroll>();
		
		// One list item per UnitType value, in enum order (an alias's value once), skipping Invalidated and the
		// troops after Scout, which are no gym class (the language names the seven classes up to Scout).
		foreach (UnitType unitType in Enum.GetValues(typeof(UnitType)).Cast<UnitType>().Distinct())
		{
			if (unitType == UnitType.Invalidated || unitType > UnitType.Scout)
			{
				continue;
			}
			
			var listItem = new GymUnitTypeListItem(unitType);
			listItem.Clicked += ClickedHandler;
            _scroll.AddChild(listItem);
		}

		BottomSpacing();

        // The subscription is removed in Clean, so Clean must run before this control is dropped
        // or the manager keeps it alive.
        CoreBase.Game.UnitsImproveManager.Changed += GymManagerUpdatedHandler;
	}

	public override void Clean()
	{
		base.Clean();

		Clicked = null;

        CoreBase.Game.UnitsImproveManager.Changed -= GymManagerUpdatedHandler;
	}

	protected void ClickedHandler(UnitType unitType)
	{
		if (Clicked != null)
		{
			Clicked(unitType);
		}
	}

    /// <summary>
    /// Only the scroll is refreshed; each list item rebuilds its own data from its own handlers.
    /// </summary>
    protected void GymManagerUpdatedHandler(UpdateTypes v1, List<UnitType> v2)
	{
        _scroll.Update();
	}
}
