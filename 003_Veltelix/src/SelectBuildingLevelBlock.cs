/*
 * Abstract panel block that shows every level range in the active range's group as a tile and
 * passes the chosen range to the shared search filter. The constructor reads the active range and
 * the filter from panel data. CreateControls puts subclass spacing before and after the tiles.
 */
using UnityEngine.UI;

public abstract class SelectBuildingLevelBlock : DynamicControl
{
    protected SearchFilterElementControl _selectedTile;

	protected readonly SentinelSearchFilterBlock _filter;
	protected readonly LocationLevelsModel _activeLocations;

    protected abstract void BeforeSpacing();
    protected abstract void AfterSpacing();

    protected SelectBuildingLevelBlock(PanelData data, string prefab) : base(prefab)
	{
		_activeLocations = data.Get<LocationLevelsModel>("ActiveLevels");
		_filter = data.Get<SentinelSearchFilterBlock>("Filter");
    }
    protected override void CreateControls()
    {
        base.CreateControls();

	    BeforeSpacing();

		CreateFilterElements();

	    AfterSpacing();
    }

	protected virtual void CreateFilterElements()
	{
	    for (var i = 0; i < _activeLocations.LevelsGroup.Levels.Count; i++)
	    {
		    SearchFilterElementControl element;
			// This is a reference comparison, so only the instance that is the active range is
			// drawn selected and remembered for later deactivation.
			if (_activeLocations == _activeLocations.LevelsGroup.Levels[i])
            {
                element = new SearchFilterElementControl(_activeLocations, true);
                _selectedTile = element;
            }
            else
            {
                element = new SearchFilterElementControl(_activeLocations.LevelsGroup.Levels[i], false);
            }
            element.OnSearchFilterChange += OnSearchFilterChangeHandler;
            AddChild(element);
        }
    }

	/// <summary>
	/// Deactivates the previously selected tile, sends the range to the filter and returns to the
	/// previous panel; a model that is not a LocationLevelsModel reaches the filter as null.
	/// </summary>
	protected void OnSearchFilterChangeHandler(SearchModel model)
    {
        if (_selectedTile != null)
        {
            _selectedTile.Deactivate();
        }
		_filter.SelectLevel(model as LocationLevelsModel);
		PanelManager.Back();
    }
}
