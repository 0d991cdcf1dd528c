/*
 * Shows the current city's counselors. The active one is on top, then the owned ones in a scroll,
 * then the counselors not yet owned under a header. FillList rebuilds everything from scratch and
 * runs on creation, on counselor add, activation, list and quality events, and on building queue
 * changes. Obtain-info changes only refresh the tab counter. Handlers subscribed in CreateControls
 * are removed in Clean, and subclasses can override the borders and the list filler.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class CouncilContent : DynamicControl
{
    public TabButton TabButton;
    protected Scroll _scroll;

    public CouncilContent() : base("EmptyControlWithBackground") { }

    protected virtual void AddTopBorder()
    {
        AddChild(new VBorderSpacingControl(14));
    }

    protected virtual void AddBottomBorder()
    {
        AddChild(new SpacingControl(0, 14));
    }

    /// <summary>
    /// Default layout for both lists; subclasses override this to place items differently.
    /// </summary>
    protected virtual ICouncilListFiller CreateListFiller()
    {
        return new CouncilListGridFiller(2);
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleWidth = IsFlexibleHeight = true;

        FillList();

        CoreBase.Game.BuildingManager.QueueChanged += BuildingQueueChangedHandler;
        CoreBase.Game.CounselorManager.CounselorChanged += CounselorChangedHandler;
        CoreBase.Game.CounselorManager.CounselorsListChanged += CounselorsListChangedHandler;
        CoreBase.Game.CounselorManager.CounselorQualityChanged += CounselorQualityChangedHandler;
        CoreBase.Game.CounselorManager.CounselorActivatedChanged += CounselorActivatedChangedHandler;
        CoreBase.Game.CounselorManager.CounselorsObtainInfoChanged += CounselorsObtainInfoChangedHandler;
    }

    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.BuildingManager.QueueChanged -= BuildingQueueChangedHandler;
        CoreBase.Game.CounselorManager.CounselorChanged -= CounselorChangedHandler;
        CoreBase.Game.CounselorManager.CounselorsListChanged -= CounselorsListChangedHandler;
        CoreBase.Game.CounselorManager.CounselorQualityChanged -= CounselorQualityChangedHandler;
        CoreBase.Game.CounselorManager.CounselorActivatedChanged -= CounselorActivatedChangedHandler;
        CoreBase.Game.CounselorManager.CounselorsObtainInfoChanged -= CounselorsObtainInfoChangedHandler;
    }

    protected virtual void FillList()
    {
        var council = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Council, CoreBase.Game.User.CurrentCityId);

        // Because && binds tighter than ||, the placeholder shows either when the city has no
        // council, or when the council is queued (as IsBuildingInQueue reports for the key and 0)
        // while still at level 0.
        if (council == null || DataHelper.IsBuildingInQueue(council.Key, 0) && council.Level == 0)
        {
            CleanChilds();
            AddTopBorder();
            AddChild<NoActiveCounselorListControl>(IoCSetup.Resolve<NoActiveCounselorListControl>());
            AddBottomBorder();
            // This path returns before UpdateTabCounter, so the tab counter is not refreshed here.
            Update();
            return;
        }

        var allCounselors = CoreBase.Game.Dictionary.Counselors;
        var collection = CoreBase.Game.User.CurrentCity.Counselors;
        var activeCounselor = CoreBase.Game.User.CurrentCity.ActiveCounselor;

        var councils = new List<Data.CounselorData>(collection.Count);

        if (collection.Count > 0) 
        {
            foreach (var kvp in collection)
            {
                // The active counselor is left out of the owned list, so it appears only in the
                // top slot.
                if (activeCounselor == kvp.Value)
                    continue;
                councils.Add(kvp.Value);
            }

            // Orders by quality descending, then level descending, then dictionary id ascending;
            // for example (quality 2, level 1), (3, 1), (2, 5) sort to (3, 1), (2, 5), (2, 1).
            councils.Sort((a, b) =>
                {
                    if (a.Quality == b.Quality)
                    {
                        if (a.Level == b.Level)
                        {
                            return allCounselors[a.Id].Id.CompareTo(allCounselors[b.Id].Id);
                        }
                        
                        return b.Level.CompareTo(a.Level);
                    }

                    return b.Quality.CompareTo(a.Quality);
                });
        }

        var toObtain = new List<DictionaryInfo.Counselor>();
        if (councils.Count < allCounselors.Count)
        {
            foreach (var kvp in allCounselors)
            {
                // Any dictionary counselor whose key is missing from the city's collection goes to
                // the locked list.
                if (collection.ContainsKey(kvp.Key))
                    continue;
                toObtain.Add(kvp.Value);
            }

            // Obtainable counselors come first, because comparing b to a puts true before false,
            // then higher start quality, then lower id; each id is looked up in
            // CounselorsObtainInfo.
            toObtain.Sort((a, b) =>
            {
                var canObtainA = CoreBase.Game.CounselorManager.CounselorsObtainInfo[a.Id].CanObtain;
                var canObtainB = CoreBase.Game.CounselorManager.CounselorsObtainInfo[b.Id].CanObtain;

                if (canObtainA == canObtainB)
                {
                    if (a.StartQuality == b.StartQuality)
                    {
                        return a.Id.CompareTo(b.Id);
                    }

                    return b.StartQuality.CompareTo(a.StartQuality);
                }

                return canObtainB.CompareTo(canObtainA);
            });
        }

        // Children are cleared only after both lists are built.
        CleanChilds();

        AddTopBorder();

        if (activeCounselor != null)
            AddChild<CouncilActiveListItem>(IoCSetup.Resolve<CouncilActiveListItem>(activeCounselor));
        else
            AddChild<NoActiveCounselorListControl>(IoCSetup.Resolve<NoActiveCounselorListControl>());

        _scroll = AddChild(new Scroll());

        var filler = CreateListFiller();

        // Owned items are created from the counselor data, and the second factory supplies
        // CouncilListItemBlob controls to the filler.
        filler.Fill<Data.CounselorData>(_scroll, councils, i => IoCSetup.Resolve<CouncilObtainedListItem>(i), () => IoCSetup.Resolve<CouncilListItemBlob>());

        if (toObtain.Count > 0)
        {
            // The header is added only when at least one counselor is locked.
            _scroll.AddChild<CouncilLockedItemsHeader>();
        }

        // Locked items are resolved by counselor id rather than by the dictionary entry.
        filler.Fill<DictionaryInfo.Counselor>(_scroll, toObtain, i => IoCSetup.Resolve<CouncilLockedListItem>(i.Id), () => IoCSetup.Resolve<CouncilListItemBlob>());

        AddBottomBorder();

        Update();
        UpdateTabCounter();
    }

    public void UpdateTabCounter()
    {
        var count = 0;
        // The counter counts every CanObtain entry in the obtain info, owned or not.
        foreach (var kvp in CoreBase.Game.CounselorManager.CounselorsObtainInfo)
        {
            if (kvp.Value.CanObtain)
                count++;
        }

        // The building panel hands the tab's button on once the tab is added, after the first fill.
        if (TabButton == null)
            return;
        TabButton.Counter = count;
        TabButton.UpdateCounter();
    }

    void CounselorChangedHandler(UpdateTypes type, Data.CounselorData data)
    {
        // Only additions trigger a rebuild; the other update types are ignored.
        if (type == UpdateTypes.Add)
        {
            FillList();
        }
    }

    void CounselorActivatedChangedHandler(Data.CounselorData data)
    {
        FillList();
    }

    void CounselorsListChangedHandler()
    {
        FillList();
    }

    void CounselorQualityChangedHandler(Data.CounselorData data, Braredex.Vikings.Server.API.Counselor.CounselorQuality quality)
    {
        FillList();
    }

    void CounselorsObtainInfoChangedHandler()
    {
        UpdateTabCounter();
    }

    void BuildingQueueChangedHandler(UpdateTypes type, int cityId, List<string> keys)
    {
        // Queue changes matter only while the city owns no counselors, which is when the
        // placeholder built by FillList can change. With no council building, nothing is done.
        if (CoreBase.Game.User.CurrentCity.Counselors.Count > 0)
            return;

        var council = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Council, CoreBase.Game.User.CurrentCityId);

        if (council == null)
            return;

        FillList();
    }
}
