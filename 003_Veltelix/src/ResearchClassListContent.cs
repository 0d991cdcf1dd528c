/*
 * Builds a scroll with one tile per ResearchClass value except Undefined and forwards each tile's
 * tap through ClassClicked, so the owner can open that class.
 */
using System;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The research classes of the academy, one tile each; ClassClicked reports the class tapped.
/// </summary>
public class ResearchClassListContent : DynamicControl
{
	protected Scroll _scroll;

	public ResearchClassListContent()
		: base("EmptyControl")
	{
		IsFlexibleWidth = IsFlexibleHeight = true;
	}

	public event ParameterHandler<ResearchClass> ClassClicked;

	protected override void CreateControls()
	{
		base.CreateControls();
		_scroll = AddChild(new Scroll());
		// Tiles follow the ascending order of the enum values, so a new class value adds a tile
		// without further code.
		foreach (ResearchClass researchClass in Enum.GetValues(typeof(ResearchClass)))
		{
			if (researchClass == ResearchClass.Undefined)
				continue;
			var item = new ResearchClassListItem(researchClass);
			item.Clicked += ItemClickedHandler;
			_scroll.AddChild(item);
		}
	}

	private void ItemClickedHandler(ResearchClass researchClass)
	{
		// With no listener the tap is dropped.
		if (ClassClicked != null)
			ClassClicked(researchClass);
	}
}
