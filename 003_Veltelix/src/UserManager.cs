/*
 * Applies server pushes about the player to the shared User data and then notifies listeners.
 * These cover profile, currencies, power, level, dignities, boosts, bookmarks, armor cap, bank
 * view mode and roulette. Most scalar and profile changes funnel into the single UserChanged event
 * through FireUserChanged. Boosts and bookmarks raise their own events with the update type and
 * the affected keys. A rate-us request starts at most one waiting coroutine at a time. Avatar
 * strings pass through virtual methods that convert between server form and local form.
 */
using System.Collections;
using System.Collections.Generic;

using Data;

using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API.Model;

public class UserManager : BaseManager
{
    public UserManager()
    {
        CoreBase.Server.User.LevelChanged += LevelChangedHandler;
        CoreBase.Server.User.XpChanged += XpChangedHandler;
        CoreBase.Server.User.MoneyChanged += MoneyChangedHandler;
        CoreBase.Server.User.LoyaltyPointsChanged += LoyaltyPointsChangedHandler;
        CoreBase.Server.User.BoostChanged += BoostChangedHandler;
        CoreBase.Server.User.UserProfileChanged += UserProfileChangedHandler;
        CoreBase.Server.User.PowerChanged += PowerChangedHandler;

        CoreBase.Server.User.BookmarkChanged += BookmarkChangedHandler;
        CoreBase.Server.User.BookmarkQuantityUpdate += BookmarkQuantityUpdateHandler;

        CoreBase.Server.User.RateUsRequired += RateUsRequiredHandler;
        
        CoreBase.Server.User.MaxArmorsGet += MaxArmorsGetHandler;
        CoreBase.Server.User.MaxArmorsUpdate += MaxArmorsUpdateHandler;
        CoreBase.Server.User.BankViewModeChanged += BankViewModeChangedHandler;
        CoreBase.Server.User.RouletteChanged += RouletteChangedHandler;
        CoreBase.Server.User.NameUpdate += NameUpdateHandler;
        CoreBase.Server.User.AvatarUpdate += AvatarUpdateHandler;
        CoreBase.Server.Dignity.DignitiesAdded += DignitiesAddedHandler;
        CoreBase.Server.Dignity.DignitiesRemoved += DignitiesRemovedHandler;
    }

    public event EmptyHandler UserChanged;

    public event UpdateHandler<List<BoostType>> BoostChanged;

    public event EmptyHandler BookmarkQuantityUpdate;

    public event ParameterHandler<int> MaxArmorsGet;

    public event ParameterHandler<int> MaxArmorsUpdate;

    public event UpdateHandler<List<int>> BookmarkChanged;

    public event ParameterHandler<BankViewMode> BankViewModeChanged;

    public event EmptyHandler RouletteAward;

    public event EmptyHandler RouletteChanged;

    private void UserProfileChangedHandler(UserData data)
    {
        // Only this handler guards against a missing user or missing data. The others write to
        // User directly.
        if (User == null || data == null)
        {
            return;
        }

        User.Name = data.Name;
        User.Power = data.PowerTotal;
        // A null or empty photo becomes the path for avatar 0.
        User.Avatar = AvatarServerToLocal(data.Photo);

        FireUserChanged();
    }

    /// <summary>
    /// The decrees the player was given ("did"), whose effects count among his bonuses.
    /// </summary>
    private void DignitiesAddedHandler(Server.SocketEventData data)
    {
        // An id is added only if it is not already held, so a repeated push does not duplicate
        // entries.
        foreach (SimpleJson.JSONNode id in data.GetArray("did"))
        {
            if (!User.DignityIds.Contains(id.AsInt))
            {
                User.DignityIds.Add(id.AsInt);
            }
        }
        FireUserChanged();
    }

    private void DignitiesRemovedHandler(Server.SocketEventData data)
    {
        foreach (SimpleJson.JSONNode id in data.GetArray("did"))
        {
            User.DignityIds.Remove(id.AsInt);
        }
        // UserChanged fires after the loop even when none of the ids was held.
        FireUserChanged();
    }

    private void NameUpdateHandler(string name)
    {
        User.Name = name;
        FireUserChanged();
    }

    private void AvatarUpdateHandler(string photo)
    {
        User.Avatar = AvatarServerToLocal(photo);
        FireUserChanged();
    }

    private void MoneyChangedHandler(long v)
    {
        CoreBase.Game.User.Money = v;
        FireUserChanged();
    }

    private void LoyaltyPointsChangedHandler(long v)
    {
        CoreBase.Game.User.LoyaltyPoints = v;
        FireUserChanged();
    }

    /// <summary>
    /// Power and quest power are both written before the single notification, so listeners see both
    /// values together.
    /// </summary>
    private void PowerChangedHandler(double v, double qp)
    {
        CoreBase.Game.User.Power = v;
        CoreBase.Game.User.QuestPower = qp;
        FireUserChanged();
    }

    private void LevelChangedHandler(int v)
    {
        CoreBase.Game.User.Level = v;
        FireUserChanged();
    }

    private void XpChangedHandler(int v)
    {
        CoreBase.Game.User.Xp = v;
        FireUserChanged();
    }

    /// <summary>
    /// Every profile-level change is reported through this one event, without saying which field
    /// changed.
    /// </summary>
    private void FireUserChanged()
    {
        if (UserChanged != null)
        {
            UserChanged();
        }
    }
    
    private void BoostChangedHandler(UpdateTypes type, ArrayData<BoostData> data)
    {
        var list = new List<BoostType>();
        foreach (var item in data.List)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                    // The timer is registered on Add and released with the stored boost on Remove.
                    // Updates for unknown ids are ignored.
                    AddTimer(item);
                    User.Boosts[item.Id] = item;
                    break;
                case UpdateTypes.Update:
                    if (User.Boosts.ContainsKey(item.Id))
                    {
                        User.Boosts[item.Id].Update(item);
                    }

                    break;
                case UpdateTypes.Remove:
                    if (User.Boosts.ContainsKey(item.Id))
                    {
                        RemoveTimer(User.Boosts[item.Id]);
                        User.Boosts.Remove(item.Id);
                    }

                    break;
            }

            // Every id in the batch is reported, including ids that were ignored because they were
            // missing.
            list.Add(item.Id);
        }

        if (BoostChanged != null)
        {
            BoostChanged(type, list);
        }
    }

    private void BookmarkChangedHandler(UpdateTypes type, BookmarkEventData data)
    {
        var list = new List<int>();
        foreach (var item in data.List)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                    // Bookmarks are indexed both by key and by map point. Every Add and Remove
                    // must touch both dictionaries to keep them in step.
                    User.Bookmarks[item.Key] = item;
                    User.BookmarksByPoint[item.Point] = item;
                    break;
                case UpdateTypes.Update:
                    BookmarkData bookmark;
                    if (User.Bookmarks.TryGetValue(item.Key, out bookmark))
                    {
                        bookmark.Update(item);
                    }

                    if (User.BookmarksByPoint.TryGetValue(item.Point, out bookmark))
                    {
                        bookmark.Update(item);
                    }

                    break;
                case UpdateTypes.Remove:
                    BookmarkData boormarkByKey;
                    // Removal uses the stored bookmark's point, not the incoming item's, so the
                    // point index is cleared even if the incoming data carries no point or a
                    // different one.
                    if (User.Bookmarks.TryGetValue(item.Key, out boormarkByKey))
                    {
                        User.BookmarksByPoint.Remove(boormarkByKey.Point);
                    }

                    User.Bookmarks.Remove(item.Key);
                    break;
            }

            list.Add(item.Key);
        }

        if (BookmarkChanged != null)
        {
            BookmarkChanged(type, list);
        }
    }

    private void BookmarkQuantityUpdateHandler(int quantity)
    {
        User.BookmarkQuantity = quantity;
        if (BookmarkQuantityUpdate != null)
        {
            BookmarkQuantityUpdate();
        }
    }

    /// <summary>
    /// Non-null while a rate-us dialog is waiting to be shown. It stops a second request from
    /// starting another coroutine.
    /// </summary>
    private IEnumerator _rateUsCoroutine;

    private void RateUsRequiredHandler(int reason)
    {
        // A request that arrives while one is waiting is dropped, along with its reason.
        if (_rateUsCoroutine != null)
        {
            return;
        }

        // The field is assigned inside the same expression that starts the coroutine, so it is
        // already set when the next request arrives.
        CoreBase.Game.StartCoroutine(_rateUsCoroutine = RateUsCoroutine(reason));
    }

    /// <summary>
    /// Polls once per frame and shows the dialog only when no view switch, hero level-up or new VIP
    /// level dialog is showing and no panel is opening.
    /// </summary>
    private IEnumerator RateUsCoroutine(int reason)
    {
        while (true)
        {
            // Yielding first means the checks start on the next frame, never in the frame of the
            // request.
            yield return null;
            if (ViewSwitcher.Instance.IsSwitching)
            {
                continue;
            }

            if (Ngui.gui.NewHeroLevel.Visible)
            {
                continue;
            }

            if (CoreBase.Game.VipStatusManager.IsNewVipLevelDialogVisible)
            {
                continue;
            }

            // PanelManager drops an open while another panel is opening (the terms at a new player's login).
            if (PanelManager.Instance.IsPanelOpening)
            {
                continue;
            }

            PanelManager.ShowRateUsDialog(reason);
            break;
        }

        // The field is cleared only after the dialog has been shown, which lets the next request
        // start a new wait.
        _rateUsCoroutine = null;
    }

    private void MaxArmorsGetHandler(int maxArmors)
    {
        User.CurrentCity.MaxArmors = maxArmors;
        if (MaxArmorsGet != null)
        {
            MaxArmorsGet(maxArmors);
        }
    }

    private void MaxArmorsUpdateHandler(int maxArmors)
    {
        // Writes the same field as MaxArmorsGetHandler. The two handlers differ only in which
        // event they raise.
        User.CurrentCity.MaxArmors = maxArmors;
        if (MaxArmorsUpdate != null)
        {
            MaxArmorsUpdate(maxArmors);
        }
    }

    private void BankViewModeChangedHandler(BankViewMode vm)
    {
        User.BankViewMode = vm;
        if (BankViewModeChanged != null)
        {
            BankViewModeChanged(User.BankViewMode);
        }
    }

    /// <summary>
    /// A reply carrying an award id raises RouletteAward; any other roulette update raises RouletteChanged.
    /// </summary>
    private void RouletteChangedHandler(RouletteData roulette)
    {
        User.Roulette = roulette;
        // A non-zero AwardId raises only RouletteAward. Listeners of RouletteChanged are not told
        // about that update.
        if (roulette.AwardId != 0)
        {
            if (RouletteAward != null)
            {
                RouletteAward();
            }
        }
        else if (RouletteChanged != null)
        {
            RouletteChanged();
        }
    }

    public static string GetAvatarPath(int id, int fraction = 0)
    {
        // Returns null with a warning when no game or UserManager exists. Otherwise it routes
        // through the live instance, so overrides of GetAvatarPathInternal apply.
        if (CoreBase.Game == null || CoreBase.Game.UserManager == null)
        {
            CoreBase.LogWarning("Avatar request when UserManager is not exists");
            return null;
        }

        return CoreBase.Game.UserManager.GetAvatarPathInternal(id, fraction);
    }

    protected virtual string GetAvatarPathInternal(int id, int fraction)
    {
        // The base version ignores fraction. For example, id 5 gives "GUI/Avatars/avatar_5".
        return "GUI/Avatars/avatar_" + id;
    }

    public virtual string AvatarServerToLocal(string avatar, int fraction = 0)
    {
        // A non-empty value is used as the local path unchanged. The fraction argument is not
        // passed on to GetAvatarPath.
        return string.IsNullOrEmpty(avatar) ? GetAvatarPath(0) : avatar;
    }

    public virtual string AvatarLocalToServer(string avatar)
    {
        // The base version sends the local string to the server unchanged.
        return avatar;
    }

    public void ChangeAvatar(string avatar, bool money = false)
    {
        CoreBase.Server.User.ChangeAvatar(AvatarLocalToServer(avatar), money);
    }
}
