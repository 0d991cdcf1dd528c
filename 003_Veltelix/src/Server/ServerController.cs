/*
 * Dispatches incoming socket messages to handlers keyed by their action string, and owns one
 * instance of each game feature plugin. The constructor makes itself the static instance,
 * subscribes ProcessMessageHandler to the socket's ProcessMessage event, and then builds the
 * plugins, passing this controller to all of them except analytics. For each incoming message with
 * an action, the public Event fires first. The action is then checked against the ignore set, and
 * last against the handler table filled by AddServerEventListener. Outgoing traffic goes through
 * SendMessage, which forwards to the socket and stamps LastMessageTime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HSServer;

namespace Server
{
    public class ServerController
    {
        /// <summary>
        /// Assigned as the first step of the constructor, so it is null until a ServerController is
        /// built. Later constructions overwrite it with the newest object.
        /// </summary>
        public static ServerController Instance
        {
            get;
            private set;
        }

        /// <summary>
        /// Written only by SendMessage, after a message has been passed to the socket, using local
        /// time from DateTime.Now. It holds DateTime.MinValue until the first send, and skipped
        /// sends leave it unchanged.
        /// </summary>
        public DateTime LastMessageTime
        {
            get;
            private set;
        } // =====================================================================

        /// <summary>
        /// Raised for every incoming message whose action field is non-empty. It fires before the
        /// ignore-set and handler-table checks, so subscribers also see ignored and unknown
        /// actions.
        /// </summary>
        public event ParameterHandler<SocketEventData> Event;

        public delegate void ServerEventHandler(SocketEventData data);

        /// <summary>
        /// Maps an action string to its handlers in the order they were added. Lookups use the
        /// default case-sensitive string comparison. A type whose handlers were all removed keeps
        /// an empty list, so its messages are neither warned about nor handled.
        /// </summary>
        private readonly Dictionary<string, List<ServerEventHandler>> _serverEventHandlerList = new Dictionary
            <string, List<ServerEventHandler>>();

        /// <summary>
        /// An action found here is only logged as executed, and handlers are never called for it,
        /// even if some are registered under the same key. ProcessMessageHandler tests this set
        /// before the handler table, and matching is exact and case-sensitive.
        /// </summary>
        private readonly HashSet<string> _serverEventIgnoreList = new HashSet<string>
        {
            "abc.cue",
            "act.aal",
            "act.aao",
            "act.asc",
            "act.aex",
            "act.apc",
            "act.aba",
            "act.aba2",
            "act.abc",
            "act.acs",
            "act.ads",
            "act.agb",
            "act.ain",
            "act.all",
            "act.alm",
            "act.ara",
            "act.are",
            "act.arp",
            "act.arl",
            "act.aro",
            "act.arn",
            "act.ars",
            "act.aru",
            "act.ast",
            "act.hrc",
            "act.hre",
            "act.rba",
            "act.shl",
            "act.wad",
            "act.wll",
            "act.wrm",
            "act.wst",
            "act.chs",
            "act.abd",
            "act.abs",
            "act.acv",
            "act.avs",
            "act.dac",
            "act.bda",
            "act.bdd",
            "act.bdu",
            "act.dsc",
            "act.bdn",
            "act.dss",
            "act.dcp",
            "act.bka",
            "act.bkd",
            "act.bku",
            "act.bla",
            "act.bll",
            "act.bld",
            "act.cna",
            "act.cnd",
            "act.crm",
            "act.crs",
            "act.acc",
            "act.inj",
            "act.rmj",
            "act.scj",
            "act.ccj",
            "act.har2",
            "act.ctr",
            "act.dlo",
            "act.gch",
            "act.lcr",
            "usr.atn",
            "act.gaa2",
            "act.hrr",
            "act.hrs",
            "act.hru",
            "act.sec",
            "act.sed",
            "act.sea",
            "act.seu",
            "act.sen",
            "act.gar2",
            "act.itb",
            "act.itu",
            "act.klc",
            "act.knd",
            "act.kns",
            "act.ksl2",
            "act.sca",
            "act.lsh",
            "act.lzr",
            "act.lzn",
            "act.mac",
            "act.mra",
            "act.mrh",
            "act.mrr",
            "act.mrt",
            "act.msa",
            "act.rnr",
            "act.mlr",
            "act.mls",
            "act.mpi",
            "act.mps",
            "act.obm2",
            "act.qsc",
            "bit.qps",
            "act.ras",
            "act.sep",
            "act.eac",
            "act.rcv",
            "act.rsa",
            "act.rtn",
            "act.rus",
            "act.stt",
            "act.tsa",
            "act.tsc",
            "act.uta",
            "act.utd",
            "bit.dbw",
            "bit.dst2",
            "adm.ztp",
            "adm.gtp",
            "adm.atp"
        }; // =====================================================================

        /// <summary>
        /// Each plugin property is assigned once, in the constructor. The private setters keep
        /// other classes from replacing a plugin afterwards.
        /// </summary>
        public BalancerPlugin Balancer
        {
            get;
            private set;
        }

        public GamePlugin Game
        {
            get;
            private set;
        }

        public UserPlugin User
        {
            get;
            private set;
        }

        public CityPlugin City
        {
            get;
            private set;
        }

        public ChatPlugin Chat
        {
            get;
            private set;
        }

        public EnemyPlugin Enemy
        {
            get;
            private set;
        }

        public BuildingPlugin Building
        {
            get;
            private set;
        }

        public ResearchPlugin Research
        {
            get;
            private set;
        }

        public ItemPlugin Item
        {
            get;
            private set;
        }

        public ErrorPlugin Error
        {
            get;
            private set;
        }

        public UnitPlugin Unit
        {
            get;
            private set;
        }

        public RecoveryPlugin Recovery
        {
            get;
            private set;
        }

        public ResurrectionPlugin Resurrection
        {
            get;
            private set;
        }

        public KingdomPlugin Kingdom
        {
            get;
            private set;
        }

        public QuestPlugin Quest
        {
            get;
            private set;
        }

        public MarchPlugin March
        {
            get;
            private set;
        }

        public AssaultPlugin Assault
        {
            get;
            private set;
        }

        public NewsPlugin News
        {
            get;
            private set;
        }

        public PopupPlugin Popup
        {
            get;
            private set;
        }

        public RunePlugin Rune
        {
            get;
            private set;
        }

        public MarketPlugin Market
        {
            get;
            private set;
        }

        public AlliancePlugin Alliance
        {
            get;
            private set;
        }

        public AllianceCityPlugin AllianceCity
        {
            get;
            private set;
        }

        public AllianceCityBuildingPlugin AllianceCityBuilding
        {
            get;
            private set;
        }
        public AllianceResearchPlugin AllianceResearch
        {
            get;
            private set;
        }

        public GlobalEventPlugin GlobalEvent
        {
            get;
            private set;
        }

        public TaskPlugin Task
        {
            get;
            private set;
        }

        public CompetitionsPlugin Competitions
        {
            get;
            private set;
        }

        public BankPlugin Bank
        {
            get;
            private set;
        }

        public VipStatusPlugin VipStatus
        {
            get;
            private set;
        }
        
        public MailPlugin Mail
        {
            get;
            private set;
        }

        public ContactPlugin Contacts
        {
            get;
            private set;
        }

        public ArmorPlugin Armor
        {
            get;
            private set;
        }

        public BlackMarketPlugin BlackMarket
        {
            get;
            private set;
        }

        public TempleEventPlugin TempleEvent
        {
            get;
            private set;
        }

        public AnalyticsPlugin Analytics
        {
            get;
            private set;
        }

        public HeroPlugin Hero
        {
            get;
            private set;
        }

        public CounselorPlugin Counselor
        {
            get;
            private set;
        }

        public FacebookPlugin Facebook
        {
            get;
            private set;
        }

        public CraftPlugin Craft
        {
            get;
            private set;
        }

        public BlackListPlugin BlackList
        {
            get;
            private set;
        }

        public MatPlugin Mat
        {
            get;
            private set;
        }

        public RatingPlugin Ratings
        {
            get;
            private set;
        }

        public AchievementPlugin Achievement
        {
            get;
            private set;
        }

        public SocialPlugin Social
        {
            get;
            private set;
        }

        public PushNotificationPlugin PushNotification
        {
            get;
            private set;
        }

        public ThronePlugin ThronePlugin
        {
            get;
            private set;
        }

        public DignityPlugin Dignity
        {
            get;
            private set;
        }

        public UnitsImprovePlugin UnitsImprove
        {
            get;
            private set;
        }

        public AcesPlugin Aces
        {
            get;
            private set;
        }

        /// <summary>
        /// Instance is set before any plugin is created, so code that runs inside a plugin
        /// constructor and reads ServerController.Instance already sees this object.
        /// </summary>
        public ServerController()
        {
            Instance = this;
            // Subscribing wires every incoming socket message into ProcessMessageHandler for the
            // lifetime of the socket.
            CoreBase.Socket.ProcessMessage += ProcessMessageHandler;

            // If plugins register listeners while they are being constructed, this order decides
            // the order in which handlers for a shared action run.
            Balancer = new BalancerPlugin(this);
            Game = new GamePlugin(this);
            Building = new BuildingPlugin(this);
            User = new UserPlugin(this);
            City = new CityPlugin(this);
            Chat = new ChatPlugin(this);
            Enemy = new EnemyPlugin(this);
            Research = new ResearchPlugin(this);
            Item = new ItemPlugin(this);
            Error = new ErrorPlugin(this);
            Unit = new UnitPlugin(this);
            Recovery = new RecoveryPlugin(this);
            Resurrection = new ResurrectionPlugin(this);
            Kingdom = new KingdomPlugin(this);
            Quest = new QuestPlugin(this);
            March = new MarchPlugin(this);
            Popup = new PopupPlugin(this);
            Rune = new RunePlugin(this);
            Market = new MarketPlugin(this);
            Alliance = new AlliancePlugin(this);
            AllianceCity = new AllianceCityPlugin(this);
            AllianceCityBuilding = new AllianceCityBuildingPlugin(this);
            AllianceResearch = new AllianceResearchPlugin(this);
            GlobalEvent = new GlobalEventPlugin(this);
            Task = new TaskPlugin(this);
            Competitions = new CompetitionsPlugin(this);
            Bank = new BankPlugin(this);
            Mail = new MailPlugin(this);
            Contacts = new ContactPlugin(this);
            Armor = new ArmorPlugin(this);
            BlackMarket = new BlackMarketPlugin(this);
            TempleEvent = new TempleEventPlugin(this);
            // This plugin is the only one constructed without a reference to the controller.
            Analytics = new AnalyticsPlugin();
            Hero = new HeroPlugin(this);
            Counselor = new CounselorPlugin(this);
            Facebook = new FacebookPlugin(this);
            VipStatus = new VipStatusPlugin(this);
            Craft = new CraftPlugin(this);
            BlackList = new BlackListPlugin(this);
            Mat = new MatPlugin(this);
            Assault = new AssaultPlugin(this);
            News = new NewsPlugin(this);
            Ratings = new RatingPlugin(this);
            Achievement = new AchievementPlugin(this);
            Social = new SocialPlugin(this);
            PushNotification = new PushNotificationPlugin(this);
            ThronePlugin = new ThronePlugin(this);
            Dignity = new DignityPlugin(this);
            UnitsImprove = new UnitsImprovePlugin(this);
            Aces = new AcesPlugin(this);
        } // =====================================================================

        /// <summary>
        /// The handler list for a type is created lazily on first registration. Duplicates are not
        /// filtered, so adding the same delegate twice makes it run twice per message.
        /// </summary>
        public void AddServerEventListener(string type, ServerEventHandler handler)
        {
            if (!_serverEventHandlerList.ContainsKey(type))
            {
                _serverEventHandlerList[type] = new List<ServerEventHandler>();
            }

            _serverEventHandlerList[type].Add(handler);
        } // =====================================================================

        /// <summary>
        /// Unknown types and unregistered handlers are silently ignored. List.Remove deletes only
        /// the first matching entry, so a handler added twice must be removed twice.
        /// </summary>
        public void RemoveServerEventListener(string type, ServerEventHandler handler)
        {
            if (!_serverEventHandlerList.ContainsKey(type))
            {
                return;
            }

            if (!_serverEventHandlerList[type].Contains(handler))
            {
                return;
            }

            _serverEventHandlerList[type].Remove(handler);
        } // =====================================================================

        /// <summary>
        /// Order per message: drop it if it has no action, notify Event, stop if the action is
        /// ignored, warn and stop if it has no entry, otherwise call each registered handler.
        /// </summary>
        private void ProcessMessageHandler(SocketMessageEventArgs ev)
        {
            // Messages with a null or empty action are dropped here, before Event subscribers are
            // notified.
            if (string.IsNullOrEmpty(ev.Event.ActionField))
            {
                return;
            }

            // Subscribers are invoked without a try block, so an exception thrown by one of them
            // escapes this method and no handlers run for that message.
            if (Event != null)
            {
                Event(ev.Event);
            }

            if (_serverEventIgnoreList.Contains(ev.Event.ActionField))
            {
                // Ignored actions still produce this log line, which marks them as handled rather
                // than unknown.
                CoreBase.Log("Command " + ev.Event.ActionField + " successfully executed");
                return;
            }

            if (!_serverEventHandlerList.ContainsKey(ev.Event.ActionField))
            {
                // Only actions with no key in the handler table reach this warning. A key whose
                // list is empty passes this check and then calls nothing.
                CoreBase.LogWarning("Unkown " + ev.Event.ActionField);
                return;
            }

            // Iterating a copy lets a handler add or remove listeners during dispatch without
            // breaking the loop. For example, a handler that removes itself still finishes this
            // round, and the change applies from the next message.
            List<ServerController.ServerEventHandler> list = new List<ServerController.ServerEventHandler>(_serverEventHandlerList[ev.Event.ActionField]);

            // The count is read once from the copy, which cannot change during the loop.
            for (int index = 0, count = list.Count; index < count; index++)
            {
                ServerController.ServerEventHandler handler = list[index];
                // Each handler is wrapped on its own, so an exception is logged through Unity and
                // the remaining handlers still run. For example, with three handlers where the
                // second throws, the first and third still complete.
                try
                {
                    handler(ev.Event);
                }
                catch (Exception exception)
                {
                    UnityEngine.Debug.LogException(exception);
                }
            }
        } // =====================================================================

        public void SendMessage(HSConnection socket, string msg, PluginID? pluginID = null)
        {
            // While BasePlugin.IsWaitCommand is true, the message is dropped without notice and
            // LastMessageTime keeps its previous value.
            if (BasePlugin.IsWaitCommand) return;

            // An explicit pluginID wins; when it is null, the connection's DefaultPluginID is
            // used. For example, passing no pluginID on a connection whose default is X sends to
            // X.
            CoreBase.Socket.Send(pluginID ?? socket.DefaultPluginID, socket, msg);
            LastMessageTime = DateTime.Now;
        }
    }
}
