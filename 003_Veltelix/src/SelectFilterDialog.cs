using System.Collections.Generic;

/// <summary>
/// Picks one search option: a tile (TControl) for each of Data "allSearchModel", the one in
/// "activeSearchModel" lit; the tile tapped goes to Data "filter" and the dialog closes. The caption
/// is Data "title".
/// </summary>
public class SelectFilterDialog<TModel, TControl> : TextButtonsDialog
	where TModel : SearchModel
	where TControl : SearchFilterElementControl
{
	protected override void CreateControls()
	{
		base.CreateControls();
		AddCaption(Data.Get<string>("title"));
		TModel active = Data.Get<TModel>("activeSearchModel");
		var all = Data.Get<List<TModel>>("allSearchModel");
		if (all != null)
		{
			foreach (TModel model in all)
			{
				TControl tile = IoCSetup.Resolve<TControl>(model, active != null && active.Id == model.Id);
				tile.OnSearchFilterChange += Selected;
				AddCompactControl(_bg.AddChild(tile));
			}
		}
		AddBottom();
	}

	private void Selected(SearchModel model)
	{
		ParameterHandler<TModel> filter = Data.Get<ParameterHandler<TModel>>("filter");
		PanelManager.Back();
		if (filter != null)
			filter((TModel)model);
	}
}
