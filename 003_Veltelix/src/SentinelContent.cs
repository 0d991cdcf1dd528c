/*
 * Abstract panel body that searches world locations by the current filter and lists them in a
 * scroll, nearest to the player's city first. SendMessage asks the server for locations matching
 * the filter's level range, types and kind, and the answer arrives through
 * WorldLocationsUpdateEvent, where UpdateTiles reuses existing rows, removes surplus ones and
 * appends new ones. Filter changes, march queue changes, march returns, item data updates and
 * competition deletions all lead to a fresh request. Clean must undo every subscription made in
 * CreateControls.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;
using UnityEngine;

public abstract class SentinelContent : DynamicControl
{
    #region Fields
    private Scroll _scroll;
    private SentinelSearchFilterBlock _info;
    private SentinelSearchFilterController _filter;
    /// <summary>
    /// Set when the filter changes and cleared by the next location update, so new results start at
    /// the top instead of the saved position.
    /// </summary>
    private bool _needResetPosition;
    private WarningMessageBlock _warning;
    #endregion
    #region Ctor
    protected SentinelContent() : base("EmptyControlWithBackground")
    {
        IsFlexibleWidth = IsFlexibleHeight = true;
    }
    #endregion
    #region Overrides
    public override void Clean()
    {
        if (_scroll != null)
        {
            _scroll.ItemVisibleChanged -= ItemVisibleChangedHandler;
        }

        if (_filter != null)
        {
            _filter.Clean();
            _filter.OnFilterChanged -= FilterOnOnFilterChanged;
        }

        CoreBase.Server.Kingdom.WorldLocationsUpdateEvent -= WorldLocationUpdateHandler;
        CoreBase.Game.MarchManager.QueueChanged -= MarchOnMarchQueueChanged;
        CoreBase.Server.March.MarchReturn -= MarchOnMarchReturn;
        CoreBase.Game.CompetitionsManager.Deleted -= CompetitionDeleted;

        base.Clean();
    }
    protected override void CreateControls()
    {
        base.CreateControls();

        // Registers this control in the panel data under "sentinel".
        Data.Set("sentinel", this);

        _scroll = new Scroll();
        _info = new SentinelSearchFilterBlock();

        // Together with ItemVisibleChangedHandler this makes rows build their heavy content only
        // while on screen.
        _scroll.DisableInvisibleItems = true;

        // Children are added in layout order: subclass spacing, filter info, spacing, scroll,
        // hidden warning, closing spacing.
        BeforeScrollSpacing();

        AddChild(_info);

        AfterFilterSpacing();

        AddChild(_scroll);

        AddWarningMessage();

        AfterScrollSpacing();

        // Built only after _info exists because the controller drives that block.
        _filter = new SentinelSearchFilterController(_info);

        var locationType = Data.Get<LocationType>("locationType");
        // An incoming location type preselects the matching filter before the first request.
        if (locationType != LocationType.None)
        {
            _filter.SelectFilterByLocationType(locationType, Data.Get<LocationKind>("locationKind"));
        }

        _scroll.ItemVisibleChanged += ItemVisibleChangedHandler;
        _filter.OnFilterChanged += FilterOnOnFilterChanged;
        CoreBase.Server.Kingdom.WorldLocationsUpdateEvent += WorldLocationUpdateHandler;
        CoreBase.Game.MarchManager.QueueChanged += MarchOnMarchQueueChanged;
        CoreBase.Server.March.MarchReturn += MarchOnMarchReturn;
        CoreBase.Game.CompetitionsManager.Deleted += CompetitionDeleted;

        // Sends the first search; results are handled once the server event fires.
        SendMessage();
    }

    #endregion
    #region Sentinel Filter Events
    private void AddWarningMessage()
    {
        _warning = IoCSetup.Resolve<WarningMessageBlock>(Language.WatchTower_Dialog.LocationsOfSelectedTypeOrLvLNotFound);
        _warning.IsFlexibleHeight = true;
        _warning.Visible = false;
        AddChild(_warning);
    }
    protected abstract void BeforeScrollSpacing();

    /// <summary>
    /// Only checkpoint results depend on competitions, so other searches ignore the deletion.
    /// </summary>
    private void CompetitionDeleted(CompetitionData v)
    {
        if (_filter.ActiveLocations.Locations[0] == LocationType.VarangianCheckpoint)
        {
            OnUpdateItemData();
        }
    }

    private void MarchOnMarchQueueChanged(UpdateTypes type, int cityId, List<string> data)
    {
        OnUpdateItemData();
    }

    private void MarchOnMarchReturn()
    {
        OnUpdateItemData();
    }

    private void FilterOnOnFilterChanged()
    {
        _needResetPosition = true;
        SendMessage();
    }
    private void WorldLocationUpdateHandler(WorldSectorData v)
    {
        // Layout updates are locked while rows change; the scroll position is saved first unless a
        // filter change asks for a reset.
        LockUpdate(true);
        if (!_needResetPosition)
        {
            _scroll.SavePosition(string.Empty);
        }

        var count = UpdateTiles(v.Locations);

        LockUpdate(false);

        if (!_needResetPosition)
        {
            _scroll.RestorePosition(string.Empty);
        }
        else
        {
            _scroll.ResetPosition(new Vector2(0f, 0f));
            _needResetPosition = false;
        }

        // The count shown is the number of locations received; zero hides the scroll and shows the
        // not-found warning.
        _info.ResultText = count.ToString();
        var isEmpty = count == 0;
        _scroll.Visible = !isEmpty;
        _warning.Visible = isEmpty;
    }
    private void OnUpdateItemData()
    {
        SendMessage();
    }
    public void SendMessage()
    {
        CoreBase.Server.Kingdom.RequestWorldLocationsByTypes(
            CoreBase.Game.User.CurrentCity.Id,
            _filter.ActiveLevels.MinLevel,
            _filter.ActiveLevels.MaxLevel,
            _filter.ActiveLocations.Locations,
            _filter.ActiveLocations.LocationKind);
    }

    #endregion

    #region Tools

    private int UpdateTiles(List<LocationData> locations)
    {
        var cityPoint = CoreBase.Game.User.CurrentCity.Point;
        // Sorts by squared distance to the city, nearest first; the comparer returns -1 or 1 and
        // never 0.
        locations.Sort((it1, it2) => it1.Point.SqrDistanceTo(cityPoint) - it2.Point.SqrDistanceTo(cityPoint) < 0 ? -1 : 1);

        var locCount = 0;

        // Existing rows are reused in order: row i gets the next displayable location.
        for (int i = 0; i < _scroll.ChildCount; i++)
        {
            var locationItem = _scroll.GetChild(i) as SentinelItemContent;
            if (locationItem == null)
            {
                continue;
            }
            if (locCount >= locations.Count)
            {
                // With no locations left, surplus rows are cleaned and i steps back so the same
                // index is read again.
                RemoveItem(locationItem);
                i--;
            }
            else if (locations[locCount].Type == LocationType.VarangianCheckpoint && !DataHelper.IsMonsterIsEnabledInCompetition(locations[locCount]))
            {
                // A checkpoint whose monster is disabled in its competition is skipped, and i
                // steps back so this row takes the next location; for locations [disabled
                // checkpoint, B] and one row, the row ends up showing B.
                locCount++;
                i--;
                continue;
            }
            else
            {
                locationItem.UpdateLocationData(locations[locCount]);
                if (locationItem.SentinelItem != null)
                {
                    locationItem.SentinelItem.UpdateData(locations[locCount]);
                }

                locCount++;
            }
        }

        // Locations left after every row was reused become new rows, with the same checkpoint rule
        // applied.
        for (; locCount < locations.Count; locCount++)
        {
            if (locations[locCount].Type != LocationType.VarangianCheckpoint || DataHelper.IsMonsterIsEnabledInCompetition(locations[locCount]))
                _scroll.AddChild(new SentinelItemContent(locations[locCount]));
        }

        return locations.Count;
    }
    /// <summary>
    /// Unsubscribes before cleaning so a removed row no longer triggers new searches.
    /// </summary>
    private void RemoveItem(SentinelItemContent item)
    {
        if (item.SentinelItem != null)
        {
            item.SentinelItem.OnUpdateItemData -= OnUpdateItemData;
        }

        item.Clean();
    }
    /// <summary>
    /// Creates a row's content when it scrolls into view and removes it when it leaves, wiring its
    /// data-update event so changes inside a row lead to a new search.
    /// </summary>
    private void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
    {
        var item = control as SentinelItemContent;
        if (item == null)
        {
            return;
        }

        if (item.SentinelItem == null && isVisible)
        {
            item.Create();

            item.SentinelItem.OnUpdateItemData += OnUpdateItemData;
        }
        else if (item.SentinelItem != null && !isVisible)
        {
            item.SentinelItem.OnUpdateItemData -= OnUpdateItemData;
            item.Remove();
        }
    }
    #endregion
    protected virtual void AfterFilterSpacing()
    {
        AddChild(new VBorderSpacingControl(3));
    }

    protected virtual void AfterScrollSpacing()
    {
        AddChild(new VBorderSpacingControl(11));
    }
}
