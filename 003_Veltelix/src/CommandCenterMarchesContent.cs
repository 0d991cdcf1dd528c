using System.Collections.Generic;

/// <summary>
/// The command center's marches tab: every march of the city, each opening its details; a message
/// while there are none. Subclasses supply the spacing around it.
/// </summary>
public class CommandCenterMarchesContent : DynamicControl
{
	private Scroll _scroll;
	private NoBlock _noBlock;

	public CommandCenterMarchesContent() : base("EmptyControlWithBackground")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = IsFlexibleHeight = true;
		TopSpacing();
		_noBlock = AddChild(new NoBlock(Language.CommandCenter_Dialog.NoMarches));
		_scroll = AddChild(new Scroll());
		BottomSpacing();
		FillMarches();
		CoreBase.Game.MarchManager.QueueChanged += QueueChangedHandler;
	}

	public override void Clean()
	{
		CoreBase.Game.MarchManager.QueueChanged -= QueueChangedHandler;
		base.Clean();
	}

	protected virtual void TopSpacing()
	{
	}

	protected virtual void BottomSpacing()
	{
	}

	private void FillMarches()
	{
		_scroll.CleanChilds();
		var city = CoreBase.Game.User.GetCity(Data.CityId) ?? CoreBase.Game.User.CurrentCity;
		foreach (var march in city.March.Values)
		{
			var item = _scroll.AddChild(IoCSetup.Resolve<CommandCenterMarchItem>(march));
			item.Clicked += PanelManager.OpenMarchDetails;
		}
		_noBlock.Visible = _scroll.ChildCount == 0;
		_scroll.Visible = !_noBlock.Visible;
		Update();
	}

	private void QueueChangedHandler(UpdateTypes type, int cityId, List<string> keys)
	{
		FillMarches();
	}
}
