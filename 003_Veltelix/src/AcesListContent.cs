/*
 * Builds the ace list tab. Without a pantheon building, or with one at level 0, it shows an empty
 * placeholder and waits for a building change to rebuild. Otherwise it adds a filter, a scroll
 * with one lazily filled row per dictionary ace, and a hidden warning. ApplyFilter hides rows by
 * pantheon and by whether the ace is owned, sorts the visible rows with CompareAces, and shows the
 * warning instead of the scroll when nothing matches. It runs again after filter changes and ace
 * changes.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Pantheon;
using UnityEngine;

public class AcesListContent : BuildingContentControl
{
    private AcesListFilterControl _filter;
    private Scroll _scroll;
    private WarningMessageBlock _warning;

    public AcesListContent() : base("EmptyControlWithBackground")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        UpdateView();
    }

    /// <summary>
    /// Both handlers are removed even if only one was added; removing a delegate that is not
    /// subscribed does nothing.
    /// </summary>
    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.BuildingManager.Changed -= BuildingChangedHandler;
        CoreBase.Game.AcesManager.Changed -= AcesChangedHandler;
    }

    private void UpdateView()
    {
        // Layout updates stay locked while children are rebuilt, and both exit paths unlock them.
        LockUpdate(true);
        CleanChilds();

        var building = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Pantheon, Data.CityId);
        if (building == null || building.Level == 0)
        {
            AddTopSpacing();
            AddChild(new AcesPantheonEmptyTab());
            AddBottomSpacing();

            // Subscribed only in the placeholder branch; the handler removes itself, so a single
            // building change triggers one rebuild.
            CoreBase.Game.BuildingManager.Changed += BuildingChangedHandler;

            LockUpdate(false);
            return;
        }

        // Children are added in display order. _filter, _scroll and _warning must all exist before
        // ApplyFilter runs, because it uses all three.
        AddTopSpacing();
        CreateFilter();
        AddFilterSpacing();
        FillList();
        AddWarningMessage();
        AddBottomSpacing();

        ApplyFilter();

        LockUpdate(false);

        // Ace changes are only followed once the full list exists.
        CoreBase.Game.AcesManager.Changed += AcesChangedHandler;
    }

    private void AddWarningMessage()
    {
        // Starts hidden; ApplyFilter shows it when no row matches.
        _warning = IoCSetup.Resolve<WarningMessageBlock>(Language.PantheonAes.NoAesirFoundChangeSearchSettings);
        _warning.IsFlexibleHeight = true;
        _warning.Visible = false;
        AddChild(_warning);
    }

    private void AddTopSpacing()
    {
        AddChild(new VBorderSpacingControl(14));
    }

    private void CreateFilter()
    {
        _filter = AddChild<AcesListFilterControl>();
        _filter.FilterEvent += FilterEventHandler;
    }

    private void FilterEventHandler()
    {
        ApplyFilter(true);
    }

    private void AddFilterSpacing()
    {
        AddChild(new VBorderSpacingControl(14));
    }

    private void FillList()
    {
        _scroll = AddChild<Scroll>();
        _scroll.ItemVisibleChanged += ItemVisibleChangedHandler;
        // With invisible items disabled, the scroll reports visibility through ItemVisibleChanged,
        // and each container then creates or hides its item.
        _scroll.DisableInvisibleItems = true;
        
        // One container per dictionary ace, added in dictionary enumeration order; the displayed
        // order comes from the sort in ApplyFilter.
        foreach (var pair in CoreBase.Game.Dictionary.Aces)
        {                
            _scroll.AddChild(IoCSetup.Resolve<AceListItemContainer>(pair.Key));
        }
    }

    private void ItemVisibleChangedHandler(DynamicControl control, bool visible)
    {
        var item = control as AceListItemContainer;
            
        // Other scroll children are ignored.
        if (item == null)
        {
            return;
        }
            
        item.SetContentVisible(visible);
    }

    private void AddBottomSpacing()
    {
        AddChild(new VBorderSpacingControl(14));
    }

    private void AcesChangedHandler(UpdateTypes type, List<int> data)
    {
        // Reapplies the filter without resetting the scroll position, so the list keeps its place
        // after an ace update.
        ApplyFilter();
    }

    private void ApplyFilter(bool resetScroll = false)
    {
        // Returns while the placeholder is shown, because the filter and scroll have not been
        // created yet.
        if (_filter == null || _scroll == null)
        {
            return;
        }

        var city = DataHelper.GetCity(0);
        if (city == null)
        {
            return;
        }
        
        LockUpdate(true);

        var list = _scroll.GetChilds<AceListItemContainer>();
        var visibleCount = 0;
        for (var i = 0; i < list.Count; i++)
        {
            var row = list[i];
            var aceId = row.AceId;

            DictionaryInfo.Ace ace;
            if (!CoreBase.Game.Dictionary.Aces.TryGetValue(aceId, out ace))
            {
                row.Visible = false;
                continue;
            }

            // by Pantheon
            if (_filter.PantheonFilter != PantheonType.None && _filter.PantheonFilter != ace.Pantheon)
            {
                row.Visible = false;
                continue;
            }

            // by Aces
            if (_filter.AceStateFilter != AcesListFilterControl.AceStateFilterType.All)
            {
                AceData aceData;
                city.Aces.TryGetValue(aceId, out aceData);

                // Only a record with level above 0 counts as Available. A level 0 record or no
                // record counts as Unavailable.
                var aceFilterType = aceData != null && aceData.Level > 0 ? AcesListFilterControl.AceStateFilterType.Available : AcesListFilterControl.AceStateFilterType.Unavailable;
                if (_filter.AceStateFilter != aceFilterType)
                {
                    row.Visible = false;
                    continue;
                }
            }

            row.Visible = true;
            visibleCount++;
        }

        // The sort runs only when at least one row is visible. The scroll jumps back to the top
        // only when the user changed the filter.
        if (visibleCount > 0)
        {
            _warning.Visible = false;
            _scroll.Visible = true;
            _scroll.SortChilds(CompareAces);

            if (resetScroll)
            {
                _scroll.ScrollToPosition(0);
            }
        }
        else
        {
            _warning.Visible = true;
            _scroll.Visible = false;
        }

        LockUpdate(false);
    }

    /// <summary>
    /// Sort order: rows that are not containers go last, and owned aces come before aces that are
    /// not owned. Owned aces are ordered by active first, then lower RemainingTime, then higher
    /// level, then id. Aces that are not owned are ordered by their first requirement problem, then
    /// by id.
    /// </summary>
    protected virtual int CompareAces(DynamicControl first, DynamicControl second)
    {
        var f = first as AceListItemContainer;
        var s = second as AceListItemContainer;

        if (f == null && s == null)
        {
            return 0;
        }

        if (f == null)
        {
            return 1;
        }

        if (s == null)
        {
            return -1;
        }

        AceData fActiveAce;
        CoreBase.Game.User.CurrentCity.Aces.TryGetValue(f.AceId, out fActiveAce);

        AceData sActiveAce;
        CoreBase.Game.User.CurrentCity.Aces.TryGetValue(s.AceId, out sActiveAce);

        // if the user does not have any of the aces:
        if (fActiveAce == null && sActiveAce == null)
        {
            // sort them by level requirement
            DictionaryInfo.Ace fAce;
            CoreBase.Game.Dictionary.Aces.TryGetValue(f.AceId, out fAce);

            DictionaryInfo.Ace sAce;
            CoreBase.Game.Dictionary.Aces.TryGetValue(s.AceId, out sAce);

            if (fAce == null && sAce == null)
            {
                return 0;
            }

            // Aces without a dictionary entry, and below aces without a level 1 entry, sort after
            // those that have one.
            if (fAce == null)
            {
                return 1;
            }

            if (sAce == null)
            {
                return -1;
            }

            DictionaryInfo.AceLevel fLvl;
            fAce.Levels.TryGetValue(1, out fLvl);

            DictionaryInfo.AceLevel sLvl;
            sAce.Levels.TryGetValue(1, out sLvl);

            if (fLvl == null && sLvl == null)
            {
                return 0;
            }

            if (fLvl == null)
            {
                return 1;
            }

            if (sLvl == null)
            {
                return - 1;
            }

            var fRequirements = DataHelper.GetRequirementProblems(CoreBase.Game.User.CurrentCityId, fLvl.Obtains);
            var sRequirements = DataHelper.GetRequirementProblems(CoreBase.Game.User.CurrentCityId, sLvl.Obtains);

            // Only when both aces have problems and both first problems are building requirements
            // are they compared by required building level, for example 3 before 5.
            if (fRequirements != null && fRequirements.Count > 0 &&
                            sRequirements != null && sRequirements.Count > 0)
            {
                var fBuilding = fRequirements[0] as DictionaryInfo.BuildingRequirement;
                var sBuilding = sRequirements[0] as DictionaryInfo.BuildingRequirement;

                if (fBuilding != null && sBuilding != null)
                {
                    return fBuilding.Level.CompareTo(sBuilding.Level);
                }
            }
            
            // In every other case, an ace with unmet requirements sorts after the other one.
            if (fRequirements != null && fRequirements.Count > 0)
            {
                return 1;
            }
            
            if (sRequirements != null && sRequirements.Count > 0)
            {
                return -1;
            }

            return f.AceId.CompareTo(s.AceId);
        }

        if (fActiveAce == null)
        {
            return 1;
        }

        if (sActiveAce == null)
        {
            return -1;
        }

        if (fActiveAce.IsActive != sActiveAce.IsActive)
        {
            return fActiveAce.IsActive ? -1 : 1;
        }

        // Lower remaining time comes first, for example 60 before 300, so an inactive ace at 0
        // comes before those still cooling down.
        if (fActiveAce.RemainingTime != sActiveAce.RemainingTime)
        {
            return fActiveAce.RemainingTime.CompareTo(sActiveAce.RemainingTime);
        }

        if (fActiveAce.Level != sActiveAce.Level)
        {
            //bigger level first
            return sActiveAce.Level.CompareTo(fActiveAce.Level);
        }

        return f.AceId.CompareTo(s.AceId);
    }

    private void BuildingChangedHandler(UpdateTypes type, int cityId, List<string> keys)
    {
        // Unsubscribes first so the handler runs once. UpdateView subscribes again if there is
        // still no pantheon building.
        CoreBase.Game.BuildingManager.Changed -= BuildingChangedHandler;

        if (IsPanelCleaning)
        {
            return;
        }

        UpdateView();
    }
}
