/*
 * Shows a paged list of alliances inside a scroll and fills it from server events. When requests
 * are wanted, creation first loads the user's pending requests and then calls Initialize;
 * otherwise it calls Initialize directly, which asks for the first page or runs the current
 * search. AllianceListHandler keeps each reply, and RebuildAllianceList adds one item per
 * alliance, marks the ones already requested and manages the single load-more control, while
 * RequestMore moves _currentStartIndex forward one page at a time. Events from the search control
 * switch between a name search and the full list. Clean unsubscribes the server handlers and
 * stores the loaded count in Data, which Initialize reads back when the control is built again.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class AlliancesListControl : DynamicControl
{
    /// <summary>
    /// Size of one page, and the first request's size when no loaded count was saved.
    /// </summary>
    private const int ALLIANCES_PER_PAGE = 20;

    /// <summary>
    /// When true, the list is not requested until the user's requests have arrived, so items can be
    /// marked as requested.
    /// </summary>
    private readonly bool _withRequests;

    private AllianceSearchControl _allianceSearchControl;
    private Scroll _scroll;
    private AllianceSearchFilter _allianceFilter;
    private List<RequestData> _requestsList;
    /// <summary>
    /// Keyed by alliance id, so a rebuild replaces the entry for the same alliance;
    /// AllianceRequestsHandler walks it to block request buttons.
    /// </summary>
    private Dictionary<int, AllianceSearchItemControlContainer> _alliancesBlocks;
    private AllianceLoadMoreControl _loadMore;
    /// <summary>
    /// Number of alliances already requested, which is the offset of the next page.
    /// </summary>
    private int _currentStartIndex;
    /// <summary>
    /// Total reported by the server; while it is 0, RequestMore does nothing.
    /// </summary>
    private int _alliancesCount;
    /// <summary>
    /// Set by a search: a rebuild then clears the scroll, applies the filter and adds no load-more
    /// control.
    /// </summary>
    private bool _searched;
    /// <summary>
    /// Last reply, kept so that a search with an unchanged name can be filtered again without a
    /// server call.
    /// </summary>
    private Data.AllianceEventData _listData;
    
    public AlliancesListControl(bool withRequests) : base("EmptyControlWithBackground")
    {
        _withRequests = withRequests;
    }

    public override void Clean()
    {
        if (_scroll != null) {
            _scroll.SavePosition(string.Empty);
        }

        if (Data != null) {
            // Saved so the next Initialize asks for as many as were loaded, for example 60 after
            // three pages instead of 20.
            Data.Set("allianceSearchCount", _currentStartIndex);
        }
        
        // Removing a handler that was never added does nothing in C#, so all three can be removed
        // whichever path ran.
        CoreBase.Server.Alliance.RequestsInfo -= UserRequestsInfoHandler;
        CoreBase.Server.Alliance.AllianceList -= AllianceListHandler;
        CoreBase.Server.Alliance.Requests -= AllianceRequestsHandler;
        
        if (_allianceSearchControl != null) {
            _allianceSearchControl.OnSearchEvent -= AllianceSearchHandler;
            _allianceSearchControl.OnChangedEvent -= AllianceSearchChangedHandler;
            _allianceSearchControl = null;
        }
        
        base.Clean();
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleWidth = IsFlexibleHeight = true;

        _searched = false;
        _alliancesCount = 0;
        _listData = null;
        _alliancesBlocks = new Dictionary<int, AllianceSearchItemControlContainer>();
        
        TopBorder();
        AddSpacing();

        // In the throne kingdom only a message is shown; no scroll is created and no server call
        // is made.
        if (CoreBase.Game.User.CurrentCity.KingdomId == DataHelper.ThroneKingdomId) 
        {
            IsFlexibleWidth = IsFlexibleHeight = true;
            MessageBlock messageBlock = AddChild(new MessageBlock(Language.EmperorKingdom.YouCannotViewClansListWhileJotunheim, null));
            messageBlock.IsFlexibleHeight = true;
            return;
        }

        AddSearchControl();
        _scroll = AddChild<Scroll>();
        _scroll.Sticked = false;
        _scroll.ItemVisibleChanged += ItemVisibleChangedHandler;
        _scroll.DisableInvisibleItems = true;

        AddSpacing();

        if (_withRequests) {
            // Initialize runs later, from UserRequestsInfoHandler.
            CoreBase.Server.Alliance.RequestsInfo += UserRequestsInfoHandler;
            CoreBase.Server.Alliance.GetUserRequests();
        } else {
            Initialize();
        }
    }

    protected virtual void TopBorder()
    {
    }

    protected virtual void AddSpacing()
    {
        AddChild(new VBorderSpacingControl(14));
    }

    private void Initialize()
    {
        CoreBase.Server.Alliance.AllianceList += AllianceListHandler;

        _loadMore = _scroll.AddChild<AllianceLoadMoreControl>();
        // Placeholder that shows waiting until the first reply; the rebuild removes it.
        _loadMore.IsWaiting = true;

        // A filter set earlier wins over the one held by the search control.
        AllianceSearchFilter filter = _allianceFilter ?? _allianceSearchControl.GetFilter();
        if (filter.IsEmpty()) {
            _allianceFilter = filter;
            
            int newContainersCount = Data.Get<int>("allianceSearchCount");
            // No saved count reads as 0, so one page is requested.
            if (newContainersCount == 0) {
                newContainersCount = ALLIANCES_PER_PAGE;
            }
            
            CoreBase.Server.Alliance.AlliancesList(0, newContainersCount, GetFullListFilterLanguage(), GetFullListFilterStatusType());
        } else {
            AllianceSearchHandler(filter);
        }
    }

    private string GetFullListFilterLanguage()
    {
        return _allianceFilter.Language;
    }
    
    private AllianceStatusType GetFullListFilterStatusType()
    {
        return _allianceFilter.StatusType; 
    }
    

    private void AddSearchControl()
    {
        _allianceSearchControl = IoCSetup.Resolve<AllianceSearchControl>();
        _allianceSearchControl.OnSearchEvent += AllianceSearchHandler;
        _allianceSearchControl.OnChangedEvent += AllianceSearchChangedHandler;
        AddChild(_allianceSearchControl);

        if (Data.Contain("allianceSearchFilter")) {
            _allianceSearchControl.SetFilter(Data.Get<AllianceSearchFilter>("allianceSearchFilter"));
        }
    }

    private void RequestMore()
    {
        if (_alliancesCount == 0) {
            return;
        }

        // Clamps the last page, for example 45 in total and 40 loaded gives 5, and the start moves
        // to 45.
        var countToLoad = Mathf.Min(ALLIANCES_PER_PAGE, _alliancesCount - _currentStartIndex); 
        CoreBase.Server.Alliance.AlliancesList(_currentStartIndex, countToLoad, GetFullListFilterLanguage(), GetFullListFilterStatusType());
        _currentStartIndex += countToLoad;

        // Forced so the control exists while waiting, even when this was the last page.
        UpdateLoadMore(true);
        _loadMore.IsWaiting = true;
    }

    /// <summary>
    /// Keeps at most one load-more control: it is added while more remain (or when forced) and
    /// removed once all are loaded.
    /// </summary>
    private void UpdateLoadMore(bool forceCreate = false)
    {
        if (_currentStartIndex < _alliancesCount || forceCreate) {
            if (_loadMore != null) {
                return;
            }
            _loadMore = _scroll.AddChild<AllianceLoadMoreControl>();
            _loadMore.Clicked += LoadMoreHandler;
        } else {
            if (_loadMore == null) {
                return;
            }

            _loadMore.Clean();
            _loadMore = null;
        }
    }

    private void AllianceListHandler(Data.AllianceEventData data)
    {
        _listData = data;
        RebuildAllianceList();
    }

    private void RebuildAllianceList(bool resetScroll = false)
    {
        _alliancesCount = _listData.AlliancesCountInGame;

        // Only the first reply after a reset moves the start, by at most one page: a total of 12
        // gives 12, a total of 300 gives 20.
        if (_currentStartIndex == 0) {
            _currentStartIndex += Mathf.Min(ALLIANCES_PER_PAGE, _alliancesCount - _currentStartIndex);
        }

        LockUpdate();

        // Removed before items are added, so that a new one created by UpdateLoadMore ends up
        // after them.
        if (_loadMore != null) {
            _loadMore.Clean();
            _loadMore = null;
        }

        // Search results replace the content, while full-list pages are appended.
        if (_searched) {
            _scroll.CleanChilds();
        }

        // Sorted by descending power, only within this reply.
        _listData.Alliances.Sort((x, y) => y.Power.CompareTo(x.Power));

        var containersCount = 0;
        for (var i = 0; i < _listData.Alliances.Count; i++) {
            Data.AllianceData node = _listData.Alliances[i];
            
            if (_searched && _allianceFilter != null && !_allianceFilter.IsSuitable(node)) {
                continue;
            }

            // The player's own clan is asked to join by nobody.
            bool isRequested = CoreBase.Game.User.Alliance != null && CoreBase.Game.User.Alliance.Id == node.Id;
            if (_withRequests) {
                // A matching request counts unless it is an AllianceInvite; the first match that
                // counts ends the loop.
                for (var j = 0; j < _requestsList.Count; j++) {
                    RequestData request = _requestsList[j];

                    if (request.Key != node.Id) {
                        continue;
                    }

                    if (request.Type == MessageType.AllianceInvite) {
                        continue;
                    }

                    isRequested = true;
                    break;
                }
            }

            AllianceSearchItemControlContainer item = IoCSetup.Resolve<AllianceSearchItemControlContainer>(node, isRequested);
            _alliancesBlocks[node.Id] = item;
            _scroll.AddChild(item);

            containersCount++;
        }

        // Reports the number of items actually added, after filtering.
        _allianceSearchControl.SetFindedAlliances(containersCount);
        
        if (!_searched) {
            UpdateLoadMore();
        }
        if (_loadMore != null) {
            _loadMore.IsWaiting = false;
        }
        
        LockUpdate(false);

        // The saved position is restored once and then erased; resetScroll then moves back to the
        // top for a local re-filter.
        _scroll.RestorePosition();
        _scroll.ErasePosition();
        
        if (resetScroll) {
            _scroll.ResetPosition();
        }
    }

    /// <summary>
    /// Alliance id together with the kind of request.
    /// </summary>
    private struct RequestData
    {
        public int Key;
        public MessageType Type;
    }

    /// <summary>
    /// Runs once: it removes itself and subscribes to request updates. Requests with neither an
    /// alliance nor a user alliance are left out.
    /// </summary>
    private void UserRequestsInfoHandler(Data.AllianceRequestEventData data)
    {
        CoreBase.Server.Alliance.Requests += AllianceRequestsHandler;
        CoreBase.Server.Alliance.RequestsInfo -= UserRequestsInfoHandler;
        _requestsList = new List<RequestData>();
        foreach (Data.AllianceRequestData item in data.List) {
            if (item.Alliance != null) {
                _requestsList.Add(new RequestData { Key = item.Alliance.Id, Type = item.Type });
            } else if (item.User != null && item.User.Alliance != null) {
                _requestsList.Add(new RequestData { Key = item.User.Alliance.Id, Type = item.Type });
            }
        }

        Initialize();
    }

    /// <summary>
    /// A valid filter searches, an empty one reloads the full list, and a name that is not valid
    /// clears the scroll and shows a message.
    /// </summary>
    private void AllianceSearchHandler(AllianceSearchFilter filter)
    {
        _searched = true;
        var prevAllianceFilter = _allianceFilter;
        _allianceFilter = filter;
        if (_allianceFilter.IsValid()) {
            _scroll.ResetPosition();

            // For example, a changed status with the same name rebuilds from _listData, and
            // resetScroll is passed as true.
            bool nameExists = prevAllianceFilter != null && _listData != null && _allianceFilter.AllianceName == prevAllianceFilter.AllianceName;
            if (nameExists) {
                RebuildAllianceList(true);
            } else {
                CoreBase.Server.Alliance.SearchAlliances(_allianceFilter.AllianceName);
            }
        } else if (_allianceFilter.IsEmpty()) {
            RequestFullList();
        } else if (_allianceFilter.AllianceName.Length > 0) {
            _scroll.CleanChilds();
            _allianceSearchControl.SetMessage(Language.Message.YouHaveToEnterAtLeast3Symbols);
        }
    }

    /// <summary>
    /// Every change is saved for the next build, but only clearing the filter reloads the list;
    /// other edits wait for a search.
    /// </summary>
    private void AllianceSearchChangedHandler(AllianceSearchFilter filter)
    {
        Data.Set("allianceSearchFilter", filter);
        if (!filter.IsEmpty()) {
            return;
        }
        
        _allianceFilter = filter;
        RequestFullList();
    }

    private void RequestFullList()
    {
        _scroll.CleanChilds();
        _scroll.ResetPosition();

        _loadMore = _scroll.AddChild<AllianceLoadMoreControl>();
        _loadMore.IsWaiting = true;

        Update();

        // Counters are reset so the reply is handled as a first page.
        _searched = false;
        _currentStartIndex = 0;
        _alliancesCount = 0;
        CoreBase.Server.Alliance.AlliancesList(0, ALLIANCES_PER_PAGE, GetFullListFilterLanguage(), GetFullListFilterStatusType());
    }

    private void AllianceRequestsHandler(UpdateTypes type, Data.AllianceShortRequestEventData data)
    {
        // With no AllianceApply entry the list is empty, which unblocks every container.
        List<int> blockedAlliances = data.Dictionary.ContainsKey(MessageType.AllianceApply) 
            ? data.Dictionary[MessageType.AllianceApply].Alliances 
            : new List<int>();
        
        foreach (KeyValuePair<int, AllianceSearchItemControlContainer> allianceContainer in _alliancesBlocks) {
            allianceContainer.Value.BlockSendRequest(blockedAlliances.Contains(allianceContainer.Key));
        }
    }
    
    private void LoadMoreHandler()
    {
        RequestMore();
    }

    private void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
    {
        // Children other than alliance items, such as the load-more control, are ignored.
        AllianceSearchItemControlContainer container = control as AllianceSearchItemControlContainer;
        if (container == null) {
            return;
        }

        if (isVisible) {
            container.Enable();
        } else {
            container.Disable();
        }
    }
}
