/*
 * Abstract panel block that lists the allowed location-type options as tiles and sends the chosen
 * one to the shared search filter. The active option, the full list, the filter and the optional
 * allow-set all come from panel data in the constructor. CreateControls puts subclass spacing
 * before and after the tiles, and picking a tile closes the panel.
 */
using System.Collections.Generic;
using UnityEngine.UI;

public abstract class SelectBuildingTypeBlock : DynamicControl
{
    protected SearchFilterElementControl _selectedTile;

    protected readonly SentinelSearchFilterBlock _filter;
    protected readonly LocationTypesModel _activeLocations;
    protected readonly ICollection<LocationTypesModel> _allLocations;
    protected readonly HashSet<LocationTypesModel> _allowedLocations;

    protected abstract void BeforeSpacing();
    protected abstract void AfterSpacing();

    protected SelectBuildingTypeBlock(PanelData data, string prefab) : base(prefab)
    {
        _activeLocations = data.Get<LocationTypesModel>("ActiveLocation");
        _allLocations = data.Get<ICollection<LocationTypesModel>>("AllLocations");
        _filter = data.Get<SentinelSearchFilterBlock>("Filter");
        _allowedLocations = data.Get<HashSet<LocationTypesModel>>("AllowedLocations");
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
        // Tiles follow the order of the AllLocations collection; entries rejected by
        // IsCanShowLocation are skipped entirely.
        foreach (var location in _allLocations)
        {
            if (!IsCanShowLocation(location))
            {
                continue;
            }
            // Equality here is by reference, so the active option must be the same instance that
            // appears in AllLocations to be marked selected.
            var isActive = _activeLocations == location;
            var element = new SearchFilterElementControl(location, isActive);
            if (isActive)
            {
                _selectedTile = element;
            }
            element.OnSearchFilterChange += OnSearchFilterChangeHandler;
            AddChild(element);
        }
    }

    protected void OnSearchFilterChangeHandler(SearchModel model)
    {
        if (_selectedTile != null)
        {
            _selectedTile.Deactivate();
        }
        _filter.SelectLocation(model as LocationTypesModel);
        PanelManager.Back();
    }

    /// <summary>
    /// A null entry is never shown. A missing or empty allow-set means no restriction, so with all
    /// = {A, B} and allowed = {} both appear, while allowed = {A} shows only A.
    /// </summary>
    protected bool IsCanShowLocation(LocationTypesModel location)
    {
        if (location == null)
        {
            return false;
        }
        if (_allowedLocations == null)
        {
            return true;
        }
        if (_allowedLocations.Count < 1)
        {
            return true;
        }
        return _allowedLocations.Contains(location);
    }
}
