/*
 * Paged list of alliance city storage resource history. On creation it subscribes to server
 * history pages and to count-change notices, and shows either the list or the empty placeholder
 * based on the total count. If any history exists, it requests the first page. Pages are appended
 * above the load-more control, while count-change entries are inserted at the top. A dictionary
 * keyed by record drops entries that arrive by both paths. Clean unsubscribes and forgets all
 * entries.
 */
using System.Collections.Generic;
using Data;

public class AllianceCityStoreHistoryContent : DynamicControl
{
    /// <summary>
    /// Page size for each history request.
    /// </summary>
    private const int COUNT_ON_PAGE = 20;

    private ListBox _list;
    private AllianceCityStoreHistoryEmpty _empty;
    private LoadMoreControl _loadMore;

    /// <summary>
    /// Its Count is the offset for the next request and is compared with the server total to decide
    /// on load-more.
    /// </summary>
    private readonly Dictionary<ResourceHistoryData, AllianceCityStoreHistoryItem> _items =
        new Dictionary<ResourceHistoryData, AllianceCityStoreHistoryItem>();

    public AllianceCityStoreHistoryContent() : base("EmptyControlWithBackground")
    {
    }

    protected virtual void AddTopBorder()
    {
        AddChild(new VBottomBorderSpacingControl(12));
    }

    protected virtual void AddBottomBorder()
    {
        AddChild(new VBottomBorderSpacingControl(30));
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleWidth = IsFlexibleHeight = true;

        AddTopBorder();

        _list= new ListBox();
        _list.DisableInvisibleItems = true;
        AddChild(_list);

        _empty = new AllianceCityStoreHistoryEmpty();
        AddChild(_empty);

        AddBottomBorder();

        CoreBase.Server.AllianceCity.ResourceHistory += ResourceHistoryHandler;
        CoreBase.Game.AllianceCityManager.ResourceHistoryCountChanged += ResourceHistoryCountChangedHandler;

        UpdateScrollVisible();
        if (CoreBase.Game.User.AllianceCity.ResourceHistoryCount > 0)
            RequestHistory();
    }

    public override void Clean()
    {
        base.Clean();

        CoreBase.Server.AllianceCity.ResourceHistory -= ResourceHistoryHandler;
        CoreBase.Game.AllianceCityManager.ResourceHistoryCountChanged -= ResourceHistoryCountChangedHandler;
        _items.Clear();
        _loadMore = null;
    }

    private void ShowLoadMore()
    {
        // An existing control is reused; only its waiting state is reset.
        if (_loadMore != null)
        {
            _loadMore.IsWaiting = false;
            return;
        }

        _loadMore = new LoadMoreControl(Language.Mail_Dialog.ShowFullList, Language.Mail_Dialog.LoadingMessages);
        _loadMore.Clicked += LoadMoreClickedHandler;

        _list.AddChild(_loadMore);
    }

    private void HideLoadMore()
    {
        if (_loadMore == null)
            return;

        _loadMore.Clean();
        _loadMore = null;
    }

    private void UpdateMoreButton()
    {
        // E.g. a total of 45 with 20 shown keeps load-more visible; once 45 are shown it is
        // removed.
        if (_items.Count < CoreBase.Game.User.AllianceCity.ResourceHistoryCount)
        {
            ShowLoadMore();
            return;
        }

        HideLoadMore();
    }

    private void UpdateScrollVisible()
    {
        // Visibility follows the server total, not the number of loaded items, so the list shows
        // while the first page is still loading.
        bool hasItems = CoreBase.Game.User.AllianceCity.ResourceHistoryCount > 0;
        _list.Visible = hasItems;
        _empty.Visible = !hasItems;
    }

    private void ResourceHistoryHandler(ResourceHistoryEventData data)
    {
        LockUpdate(true);
        _list.SavePosition();
        UpdateScrollVisible();
        foreach (var item in data.List)
        {
            if (_items.ContainsKey(item))
                continue;

            // Inserted before the load-more control so that control stays last in the list.
            _items[item] = _list.AddChild(IoCSetup.Resolve<AllianceCityStoreHistoryItem>(item), _loadMore);
        }

        UpdateMoreButton();
        LockUpdate(false);
        _list.RestorePosition();
    }

    private void ResourceHistoryCountChangedHandler(ResourceHistoryCountEventData data)
    {
        if (data.List == null)
            return;

        LockUpdate(true);
        var position = _list.ScrollAbsolutePosition;
        UpdateScrollVisible();
        // Walks backwards and inserts each entry at index 0, so [A, B] ends as A, B at the top.
        for (var i = data.List.Count - 1; i >= 0; i--)
        {
            var item = data.List[i];
            if (_items.ContainsKey(item))
                continue;

            _items[item] = _list.AddChild(IoCSetup.Resolve<AllianceCityStoreHistoryItem>(item), 0);
        }

        UpdateMoreButton();
        LockUpdate(false);
        // Restores the absolute scroll offset taken before insertion.
        _list.ScrollToPosition(position);
    }

    private void LoadMoreClickedHandler()
    {
        RequestHistory();
    }

    private void RequestHistory()
    {
        // Entries added through count changes also raise the offset, since it is the dictionary
        // size.
        CoreBase.Server.AllianceCity.GetResourceHistory(_items.Count, COUNT_ON_PAGE);
        // Makes sure the control exists before it is marked as waiting.
        ShowLoadMore();
        _loadMore.IsWaiting = true;
    }
}
