/*
 * Connects user-related server messages to typed C# events and sends user requests. The
 * constructor subscribes one private handler per listened code with the ServerController. Each
 * handler reads its fields from the message's JSON and raises its event only when there is a
 * subscriber; otherwise the message is dropped. The request methods build a command with
 * RequestBuilder and pass it to SendAndWait. Several action codes, such as name, avatar, profile
 * deletion and roulette, are both sent as requests and listened for, so an incoming message with
 * that code reaches the matching handler.
 */
using Braredex.Vikings.Server.API.Model;
using HSServer;
using Data;

namespace Server
{
    /// <summary>
    ///   plugin for processing user actions
    /// </summary>
    public class UserPlugin : BasePlugin
    {
        /// <summary>
        /// Each string is an "e" command value. Only those passed to AddServerEventListener in the
        /// constructor reach a handler in this class, and the request methods send some of the
        /// "act." ones.
        /// </summary>
        public const string USER_UPDATE = "usr.upd";
        public const string USER_LEVEL_UPDATE = "usr.lvl";
        public const string USER_PROFILE = "usr.prf";
        public const string MONEY_UPDATE = "usr.mny";
        public const string LOYALTY_POINTS_UPDATE = "usr.lpn";
        public const string SETTINGS_UPDATE = "usr.uss";
        public const string ACHIEVEMENTS_UPDATE = "acv.upd";
        public const string ACHIEVEMENTS_LEVEL_UP = "acv.lvu";
        public const string BOOST_ADD = "bst.add";
        public const string BOOST_UPDATE = "bst.upd";
        public const string BOOST_DELETE = "bst.del";
        public const string SETTINGS_SUCCESS = "act.uss";
        public const string BOOKMARK_ADD="bkm.add";
        public const string BOOKMARK_UPDATE = "bkm.upd";
        public const string BOOKMARK_REMOVE = "bkm.del";
        public const string BOOKMARK_QUANTITY_UPDATE = "bkq.upd";
        public const string BOOKMARK_SUCCESS_ADD = "act.bka";
        public const string BOOKMARK_SUCCESS_UPDATE = "act.bku";
        public const string BOOKMARK_SUCCESS_REMOVE = "act.bkd";
        public const string CONTACT_ADD = "cnt.add";
        public const string CONTACT_UPDATE = "cnt.upd";
        public const string CONTACT_REMOVE = "cnt.del";
        public const string CONTACT_SUCCESS_ADD = "act.cna";
        public const string CONTACT_SUCCESS_UPDATE = "act.cnr";
        public const string CONTACT_SUCCESS_REMOVE = "act.cnd";
        public const string USER_LOCATION_ADD = "lcn.add";
        public const string USER_LOCATION_REMOVE = "lcn.del";
        public const string USER_SUCCESS_LOCATION_REMOVE = "act.lcd";
        public const string USER_ADMIN = "usr.adm";
        public const string USER_FIRST_DEPOSIT_ADD = "dof.add";
        public const string USER_FIRST_DEPOSIT_DELETE = "dof.del";
        public const string USER_CHECK_FIRST_DEPOSIT = "act.dor";
        public const string USER_GET_FRIEND = "act.frd";
        public const string USER_FRIEND_UPDATE = "frd.upd";
        public const string USER_FRIEND_NOT_EXISTS = "frd.nex";
        public const string USER_LEGEND_ACHIEVES_UPDATE = "lac.upd";
        public const string USER_PAYMANT_ACTIONS_ADD = "pa.add";
        public const string USER_PAYMANT_ACTIONS_DELETE = "pa.del";
        public const string USER_PAYMANT_ACTIONS_CHECK = "act.par";
        public const string USER_HELP_SHARE_ADD = "hlp.add";
        public const string USER_HELP_SHARE_REMOVE = "hlp.rmv";
        public const string USER_HELP_SHARE_CHECK = "act.hlu";
        public const string USER_DIGNITY_POSITIV_ADD = "dgp.add";
        public const string USER_DIGNITY_NEGATIV_ADD = "dgn.add";
        public const string USER_DIGNITY_POSITIV_REMOVE = "dgp.del";
        public const string USER_DIGNITY_NEGATIV_REMOVE = "dgn.del";
        public const string OTHER_USER_DIGNITY_POSITIVE = "usr.dgp";
        public const string OTHER_USER_DIGNITY_NEGATIVE = "usr.dgn";
        public const string MAX_ARMORS_GET = "inv.add";
        public const string MAX_ARMORS_UPDATE = "inv.upd";
        /// <summary>
        /// ChangeName sends this code, and it is also listened for, so a message with it raises
        /// NameUpdate with its "fn" field.
        /// </summary>
        public const string USER_CHANGE_NAME = "act.unm";
        /// <summary>
        /// ChangeAvatar sends its url under "ph", while the listened message is read from "uph".
        /// </summary>
        public const string USER_CHANGE_AVATAR = "act.uph";
        public const string USER_POWER_UPDATE = "pwr.upd";
        /// <summary>
        /// DeleteProfile sends this code, and an incoming message with it restarts the game through
        /// DeleteProfileHandler.
        /// </summary>
        public const string USER_DELETE_PROFILE = "act.urm";
        public const string USER_VIP_POINTS = "usr.vpp";
        /// <summary>
        /// These "vps." strings equal VipStatusPlugin's codes. This class registers no listener for
        /// them, and VipStatusPlugin does.
        /// </summary>
        public const string USER_VIP_ADD = "vps.add";
        public const string USER_VIP_UPDATE = "vps.upd";
        public const string USER_VIP_REMOVE = "vps.del";
        public const string USER_VIP_BUY = "act.vps";
        public const string PROMOTION_ADD = "prm.add";
        public const string PROMOTION_REMOVE = "prm.del";
        public const string FIRST_BONUS_ADD = "fbn.add";
        public const string FIRST_BONUS_REMOVE = "fbn.del";
        public const string USER_RATE_US = "usr.rtu";
        public const string RATE_US = "act.rtu";
        public const string REGISTER_TIME = "usr.rnd";
        public const string CHANGE_FRACTION = "act.frc";
        public const string FRACTION_CHANGED = "frc.chg";
        public const string BANKVIEWMODE_CHANGED = "bnk.vmd";
        public const string CHANGE_BANKVIEWMODE = "act.bvm";
        /// <summary>
        /// Sent by UseRoulette and also listened for, so a message with this code raises
        /// RouletteChanged.
        /// </summary>
        public const string USE_ROULETTE = "act.rlt";

        /// <summary>
        /// Registers 23 handlers, one per code. Codes not listed here raise nothing from this
        /// plugin. Nothing in this class removes the registrations.
        /// </summary>
        public UserPlugin(ServerController server)
        {
            server.AddServerEventListener(USER_UPDATE, UserUpdateHandler);
            server.AddServerEventListener(USER_PROFILE, UserProfileHandler);
            server.AddServerEventListener(USER_DELETE_PROFILE, DeleteProfileHandler);
            server.AddServerEventListener(MONEY_UPDATE, UserMoneyHandler);
            server.AddServerEventListener(LOYALTY_POINTS_UPDATE, UserLoyaltyPointsHandler);
            server.AddServerEventListener(USER_LEVEL_UPDATE, UserLevelUpdateHandler);
            server.AddServerEventListener(BOOST_ADD, BoostAddHandler);
            server.AddServerEventListener(BOOST_UPDATE, BoostUpdateHandler);
            server.AddServerEventListener(BOOST_DELETE, BoostDeleteHandler);
            server.AddServerEventListener(USER_POWER_UPDATE, UserPowerUpdateHandler);
            server.AddServerEventListener(USER_CHANGE_NAME, UserNameUpdateHandler);
            server.AddServerEventListener(USER_CHANGE_AVATAR, UserAvatarUpdateHandler);
            server.AddServerEventListener(BOOKMARK_ADD, BookmarkAddHandler);
            server.AddServerEventListener(BOOKMARK_UPDATE, BookmarkUpdateHandler);
            server.AddServerEventListener(BOOKMARK_REMOVE, BookmarkRemoveHandler);
            server.AddServerEventListener(BOOKMARK_QUANTITY_UPDATE, BookmarkQuantityUpdateHandler);
            server.AddServerEventListener(USER_RATE_US, UserRateUsHandler);
            server.AddServerEventListener(MAX_ARMORS_GET, MaxArmorsGetHandler);
            server.AddServerEventListener(MAX_ARMORS_UPDATE, MaxArmorsUpdateHandler);
            server.AddServerEventListener(REGISTER_TIME, RegisterTimeHandler);
            server.AddServerEventListener(FRACTION_CHANGED, FractionChangedHandler);
            server.AddServerEventListener(BANKVIEWMODE_CHANGED, BankViewModeChangedHandler);
            server.AddServerEventListener(USE_ROULETTE, RouletteHandler);
        }

        /// <summary>
        ///   Event changed user experience 'Constant.Events.Responses.XP_UPDATE'
        /// </summary>
        public event ParameterHandler<int> XpChanged;

        /// <summary>
        ///   Event changed user level 'Constant.Events.Responses.LVL'
        /// </summary>
        public event ParameterHandler<int> LevelChanged;

        /// <summary>
        ///   Event changed user money 'Constant.Events.Responses.MONEY'
        /// </summary>
        public event ParameterHandler<long> MoneyChanged;

        /// <summary>
        ///   Event changed user loyalty points
        /// </summary>
        public event ParameterHandler<long> LoyaltyPointsChanged;

        /// <summary>
        ///   Event changed user power 'Constant.Events.Responses.POWER'
        /// </summary>
        public event Parameter2Handler<double, double> PowerChanged;

        /// <summary>
        ///   Event changed user boost 'Constant.Events.Responses.BOOST'
        /// </summary>
        public event UpdateHandler<ArrayData<BoostData>> BoostChanged;

        /// <summary>
        ///   Event changed user profile 'Constant.Events.Responses.USER_PROFILE'
        /// </summary>
        public event ParameterHandler<UserData> UserProfileChanged;

        /// <summary>
        ///   Event changed user bookmark 'Constant.Events.Responses.BOOKMARK'
        /// </summary>
        public event UpdateHandler<BookmarkEventData> BookmarkChanged;

        /// <summary>
        ///   Event changed user bookmark quantity 'Constant.Events.Responses.BOOKMARK_QUANTITY_UPDATE'
        /// </summary>
        public event ParameterHandler<int> BookmarkQuantityUpdate;

        /// <summary>
        ///   Event rate us 'Constant.Events.Responses.USER_RATE_US'
        /// </summary>
        public event ParameterHandler<int> RateUsRequired;

        /// <summary>
        ///   Event get max armors 'Constant.Events.Responses.MAX_ARMORS_GET'
        /// </summary>
        public event ParameterHandler<int> MaxArmorsGet;

        /// <summary>
        ///   Event max armors updated 'Constant.Events.Responses.MAX_ARMORS_UPDATE'
        /// </summary>
        public event ParameterHandler<int> MaxArmorsUpdate;

        /// <summary>
        ///   Event fullname update 'Constant.Events.Responses.USER_NAME_UPDATE'
        /// </summary>
        public event ParameterHandler<string> NameUpdate;

        /// <summary>
        ///   Event avatar update 'Constant.Events.Responses.USER_AVATAR_UPDATE'
        /// </summary>
        public event ParameterHandler<string> AvatarUpdate;

        /// <summary>
        /// Event register time received 'Constant.Events.Responses.REGISTER_TIME'
        /// </summary>
        public event ParameterHandler<uint> RegisterTime;

        /// <summary>
        /// Raised with the "oid" value as the first argument and the "nid" value as the second,
        /// both taken from a "frc.chg" message.
        /// </summary>
        public event Parameter2Handler<int, int> FractionChanged;

        /// <summary>
        /// Raised with the "vm" integer of a "bnk.vmd" message, cast to BankViewMode.
        /// </summary>
        public event ParameterHandler<BankViewMode> BankViewModeChanged;

        /// <summary>
        ///   Reply to UseRoulette: the award id and the roulette state
        /// </summary>
        public event ParameterHandler<RouletteData> RouletteChanged;

        #region Handlers

        /// <summary>
        /// Reads "r" as an unsigned integer and passes it on without converting it to a time type.
        /// </summary>
        private void RegisterTimeHandler(SocketEventData data)
        {
            if(RegisterTime != null) RegisterTime(data.Data["r"].AsUInt);
        }

        /// <summary>
        /// Passes the "fn" string of an "act.unm" message, the same code that ChangeName sends.
        /// </summary>
        private void UserNameUpdateHandler(SocketEventData data)
        {
            if(NameUpdate != null) NameUpdate(data.GetString("fn"));
        }

        private void UserAvatarUpdateHandler(SocketEventData data)
        {
            if(AvatarUpdate != null) AvatarUpdate(data.GetString("uph"));
        }

        /// <summary>
        /// Both max-armor handlers read the same "i" key. Only the message code decides which event
        /// is raised.
        /// </summary>
        private void MaxArmorsGetHandler(SocketEventData data)
        {
            if(MaxArmorsGet != null) MaxArmorsGet(data.GetInt("i"));
        }

        private void MaxArmorsUpdateHandler(SocketEventData data)
        {
            if(MaxArmorsUpdate != null) MaxArmorsUpdate(data.GetInt("i"));
        }

        /// <summary>
        /// Passes "v" as the first argument and "qp" as the second, both read as doubles.
        /// </summary>
        private void UserPowerUpdateHandler(SocketEventData data)
        {
            if(PowerChanged != null) PowerChanged(data.Data["v"].AsDouble, data.Data["qp"].AsDouble);
        }

        /// <summary>
        /// Ignores the message content and raises no event. It only calls BeginGame on the core
        /// instance.
        /// </summary>
        private void DeleteProfileHandler(SocketEventData data)
        {
            CoreBase.Instance.BeginGame();
        }

        /// <summary>
        /// The message may carry "xp", "lvl", both or neither. Each key that is present raises its
        /// own event, in that order, and a missing key raises nothing. "lvl" here feeds the same
        /// LevelChanged event as UserLevelUpdateHandler.
        /// </summary>
        private void UserUpdateHandler(SocketEventData data)
        {
            if(data.Data.ContainsKey("xp") && XpChanged != null) XpChanged(data.Data["xp"].AsInt);
            if(data.Data.ContainsKey("lvl") && LevelChanged != null) LevelChanged(data.Data["lvl"].AsInt);
        }

        /// <summary>
        /// Builds UserData from the nested "usr" node, not from the whole message.
        /// </summary>
        private void UserProfileHandler(SocketEventData data)
        {
            if(UserProfileChanged != null) UserProfileChanged(new UserData(data.Data["usr"]));
        }

        /// <summary>
        /// Reads "mny" as a long, matching the long parameter of MoneyChanged.
        /// </summary>
        private void UserMoneyHandler(SocketEventData data)
        {
            if(MoneyChanged != null) MoneyChanged(data.Data["mny"].AsLong);
        }

        private void UserLoyaltyPointsHandler(SocketEventData data)
        {
            if (LoyaltyPointsChanged != null) LoyaltyPointsChanged(data.Data["lpn"].AsLong);
        }

        /// <summary>
        /// Raises LevelChanged for every "usr.lvl" message, reading "lvl" through GetInt.
        /// </summary>
        private void UserLevelUpdateHandler(SocketEventData data)
        {
            if(LevelChanged != null) LevelChanged(data.GetInt("lvl"));
        }

        /// <summary>
        /// All three boost handlers pass the "bst" node and the message's ReceiveTime to ArrayData.
        /// Only the UpdateTypes value differs between add, update and delete.
        /// </summary>
        private void BoostAddHandler(SocketEventData data)
        {
            if(BoostChanged != null) BoostChanged(UpdateTypes.Add, new ArrayData<BoostData>(data.Data["bst"], data.ReceiveTime));
        }

        private void BoostUpdateHandler(SocketEventData data)
        {
            if(BoostChanged != null) BoostChanged(UpdateTypes.Update, new ArrayData<BoostData>(data.Data["bst"], data.ReceiveTime));
        }

        private void BoostDeleteHandler(SocketEventData data)
        {
            if(BoostChanged != null) BoostChanged(UpdateTypes.Remove, new ArrayData<BoostData>(data.Data["bst"], data.ReceiveTime));
        }

        /// <summary>
        /// The three bookmark handlers wrap the whole message in BookmarkEventData and differ only
        /// in the UpdateTypes value.
        /// </summary>
        private void BookmarkAddHandler(SocketEventData data)
        {
            if(BookmarkChanged != null) BookmarkChanged(UpdateTypes.Add, new BookmarkEventData(data));
        }

        private void BookmarkUpdateHandler(SocketEventData data)
        {
            if(BookmarkChanged != null) BookmarkChanged(UpdateTypes.Update, new BookmarkEventData(data));
        }

        private void BookmarkRemoveHandler(SocketEventData data)
        {
            if(BookmarkChanged != null) BookmarkChanged(UpdateTypes.Remove, new BookmarkEventData(data));
        }

        /// <summary>
        /// Reads "bq" and raises an event separate from the bookmark add, update and remove events.
        /// </summary>
        private void BookmarkQuantityUpdateHandler(SocketEventData data)
        {
            if(BookmarkQuantityUpdate != null) BookmarkQuantityUpdate(data.Data["bq"].AsInt);
        }

        /// <summary>
        /// Passes the "t" value, the same key under which RateUs sends its reason.
        /// </summary>
        private void UserRateUsHandler(SocketEventData data)
        {
            if(RateUsRequired != null) RateUsRequired(data.GetInt("t"));
        }

        private void FractionChangedHandler(SocketEventData data)
        {
            if (FractionChanged != null) FractionChanged(data.GetInt("oid"),data.GetInt("nid"));
        }

        private void BankViewModeChangedHandler(SocketEventData data)
        {
            // A C# cast from int to an enum does not check the value, so a number outside
            // BankViewMode's named members is passed on unchanged.
            if (BankViewModeChanged != null) BankViewModeChanged((BankViewMode)data.GetInt("vm"));
        }

        private void RouletteHandler(SocketEventData data)
        {
            // Passes the whole message JSON to RouletteData, not a nested node.
            if (RouletteChanged != null) RouletteChanged(new RouletteData(data.Data));
        }

        #endregion

        #region Rq

        /// <summary>
        /// Add bookmark point
        /// </summary>
        /// <param name="point">Point</param>
        /// <param name="type">Type</param>
        /// <param name="name">Name</param>
        /// <param name="description">Description</param>
        public void AddBookmark(Point point, int type, string name, string description)
        {
            // Sends the point's X and Y under "x" and "y" and its Z under "kid". The name goes
            // under "n" and the description under "m".
            SendAndWait(RequestBuilder.Build(UserPlugin.BOOKMARK_SUCCESS_ADD).AddParam("x", point.X).AddParam("y", point.Y).AddParam("bt", type).AddParam("n", name).AddParam("m", description).AddParam("kid",point.Z));
        }

        /// <summary>
        /// Update bookmark
        /// </summary>
        /// <param name="key">Bookmark key</param>
        /// <param name="type">Bookmark new type</param>
        /// <param name="description">Bookmark new description</param>
        public void UpdateBookmark(int key, int type, string description)
        {
            // Sends only the type and description; the name and position set by AddBookmark are
            // not part of this request.
            SendAndWait(RequestBuilder.Build(UserPlugin.BOOKMARK_SUCCESS_UPDATE).AddParam("bkk", key).AddParam("bt", type).AddParam("m", description));
        }

        /// <summary>
        /// Remove bookmark
        /// </summary>
        /// <param name="key">Bookmark key</param>
        public void RemoveBookmark(int key)
        {
            SendAndWait(RequestBuilder.Build(UserPlugin.BOOKMARK_SUCCESS_REMOVE).AddParam("bkk", key));
        }

        /// <summary>
        /// Change fullname
        /// </summary>
        /// <param name="name">New fullname</param>
        /// <param name="money">Change for money</param>
        public void ChangeName(string name, bool money = false)
        {
            // Sends the money flag as the integer 1 or 0, not as a JSON bool.
            SendAndWait(RequestBuilder.Build(UserPlugin.USER_CHANGE_NAME).AddParam("fn", name).AddParam("m", money ? 1 : 0));
        }

        /// <summary>
        /// Change avatar
        /// </summary>
        /// <param name="url">New avatar url</param>
        /// <param name="money">Change for money</param>
        public void ChangeAvatar(string url, bool money = false)
        {
            SendAndWait(RequestBuilder.Build(UserPlugin.USER_CHANGE_AVATAR).AddParam("ph", url).AddParam("m", money ? 1 : 0));
        }

        /// <summary>
        /// Delete user profile
        /// </summary>
        public void DeleteProfile()
        {
            SendAndWait(RequestBuilder.Build(UserPlugin.USER_DELETE_PROFILE));
        }

        /// <summary>
        /// Rate us
        /// </summary>
        /// <param name="stars">1-5</param>
        /// <param name="reason">Stars reason</param>
        public void RateUs(int stars, int reason)
        {
            // Sends stars under "r" and reason under "t" as given, with no range check on stars
            // here.
            SendAndWait(RequestBuilder.Build(UserPlugin.RATE_US).AddParam("r", stars).AddParam("t",reason));
        }

        /// <summary>
        /// Spends one roulette chip; the award comes back through the user's events.
        /// </summary>
        public void UseRoulette()
        {
            // Sends the bare command with no parameters. An incoming message with the same code is
            // routed to RouletteHandler.
            SendAndWait(RequestBuilder.Build(UserPlugin.USE_ROULETTE));
        }

        /// <summary>
        /// Change user fraction on server
        /// </summary>
        /// <param name="fraction">User new fraction id</param>
        public void ChangeFraction(int fraction)
        {
            // Sends "m" as false through the bool AddParam overload on every call, unlike
            // ChangeName, which sends 1 or 0.
            SendAndWait(RequestBuilder.Build(UserPlugin.CHANGE_FRACTION).AddParam("fid", fraction).AddParam("m",false));
        }

        /// <summary>
        /// Sends the mode as its integer value under "vm", the same key that
        /// BankViewModeChangedHandler reads from "bnk.vmd" messages.
        /// </summary>
        public void SetBankViewMode(BankViewMode vm)
        {
            SendAndWait(RequestBuilder.Build(UserPlugin.CHANGE_BANKVIEWMODE).AddParam("vm",(int)vm));
        }

        #endregion
    }
}
