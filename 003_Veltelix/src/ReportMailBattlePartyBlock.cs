/*
 * Presents one side of a battle report mail to the UI: each shown value sits in an EZData property
 * that a view can bind to, and plain accessors read or write them. The attacker flag, fixed in the
 * constructor, picks the Attacker or Defender party from Mail's Battle and decides how IsWon reads
 * the battle result. Setting Human fills the data and helper contexts together. The info button
 * subscribes to the enemy manager's statistic event before sending a request, and the handler or
 * Clean removes that subscription.
 */
using Data;
using UnityEngine;

public class ReportMailBattlePartyBlock : ReportMailBattleBlock
{
	private readonly EZData.Property<string> _privateMessageProperty = new EZData.Property<string>();

	/// <summary>
	/// Set once in the constructor; selects the party in Party and flips the result test in IsWon.
	/// </summary>
	protected readonly bool _attacker;

	private readonly EZData.Property<string> _privateNicknameProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privatePositionProperty = new EZData.Property<string>();

	private readonly EZData.Property<int> _privatePositionXProperty = new EZData.Property<int>();

	private readonly EZData.Property<int> _privatePositionYProperty = new EZData.Property<int>();

	private readonly EZData.Property<bool> _privateVictoryProperty = new EZData.Property<bool>();

	private readonly EZData.Property<string> _privatePowerProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privatePowerDeltaProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privatePowerLabelProperty = new EZData.Property<string>();

	private readonly EZData.Property<Texture2D> _privateAvatarProperty = new EZData.Property<Texture2D>();

	private readonly EZData.Property<Texture2D> _privateHeroAvatarProperty = new EZData.Property<Texture2D>();

	private readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();

	private readonly EZData.Property<bool> _privateShowPictProperty = new EZData.Property<bool>();

	/// <summary>
	/// Cache filled by the Party getter on first successful lookup.
	/// </summary>
	protected BattlePartyData _party;

	/// <summary>
	/// When null, AddAvatar, the info button and GoToPosition all do nothing.
	/// </summary>
	protected UserData _user;

	/// <summary>
	/// Both contexts start with null and are reassigned together by the Human setter.
	/// </summary>
	protected readonly EZData.VariableContext<HumanReportHelper> HumanHelperEzVariableContext = new EZData.VariableContext<HumanReportHelper>(null);

	protected readonly EZData.VariableContext<HumanDataProvider> HumanEzVariableContext = new EZData.VariableContext<HumanDataProvider>(null);

	public EZData.Property<string> MessageProperty => _privateMessageProperty;

	public string Message
	{
		get
		{
			return MessageProperty.GetValue();
		}
		set
		{
			MessageProperty.SetValue(value);
		}
	}

	public EZData.Property<string> NicknameProperty => _privateNicknameProperty;

	public string Nickname
	{
		get
		{
			return NicknameProperty.GetValue();
		}
		set
		{
			NicknameProperty.SetValue(value);
		}
	}

	public EZData.Property<string> PositionProperty => _privatePositionProperty;

	/// <summary>
	/// Write-only; it fills the formatted coordinate string and also the separate X and Y
	/// properties, so bindings to any of the three see the same point.
	/// </summary>
	public Point Position
	{
		set
		{
			PositionProperty.SetValue(Helper.CoordToUIString(value, true));
			PositionX = value.X;
			PositionY = value.Y;
		}
	}

	public EZData.Property<int> PositionXProperty => _privatePositionXProperty;

	public int PositionX
	{
		set
		{
			PositionXProperty.SetValue(value);
		}
	}

	public EZData.Property<int> PositionYProperty => _privatePositionYProperty;

	public int PositionY
	{
		set
		{
			PositionYProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> VictoryProperty => _privateVictoryProperty;

	public bool Victory
	{
		get
		{
			return VictoryProperty.GetValue();
		}
		set
		{
			VictoryProperty.SetValue(value);
		}
	}

	public EZData.Property<string> PowerProperty => _privatePowerProperty;

	public string Power
	{
		get
		{
			return PowerProperty.GetValue();
		}
		set
		{
			PowerProperty.SetValue(value);
		}
	}

	public EZData.Property<string> PowerDeltaProperty => _privatePowerDeltaProperty;

	public string PowerDelta
	{
		get
		{
			return PowerDeltaProperty.GetValue();
		}
		set
		{
			PowerDeltaProperty.SetValue(value);
		}
	}

	public EZData.Property<string> PowerLabelProperty => _privatePowerLabelProperty;

	public string PowerLabel
	{
		get
		{
			return PowerLabelProperty.GetValue();
		}
		set
		{
			PowerLabelProperty.SetValue(value);
		}
	}

	public EZData.Property<Texture2D> AvatarProperty => _privateAvatarProperty;

	public Texture2D Avatar
	{
		get
		{
			return AvatarProperty.GetValue();
		}
		set
		{
			AvatarProperty.SetValue(value);
		}
	}

	public EZData.Property<Texture2D> HeroAvatarProperty => _privateHeroAvatarProperty;

	public Texture2D HeroAvatar
	{
		get
		{
			return HeroAvatarProperty.GetValue();
		}
		set
		{
			HeroAvatarProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> ClickEffectEnableProperty => _privateClickEffectEnableProperty;

	public bool ClickEffectEnable
	{
		get
		{
			return ClickEffectEnableProperty.GetValue();
		}
		set
		{
			ClickEffectEnableProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> ShowPictProperty => _privateShowPictProperty;

	public bool ShowPict
	{
		get
		{
			return ShowPictProperty.GetValue();
		}
		set
		{
			ShowPictProperty.SetValue(value);
		}
	}

	public HumanDataProvider Human
	{
		get
		{
			return HumanEzVariableContext.Value;
		}
		set
		{
			HumanEzVariableContext.Value = value;
			// The helper is resolved with the new provider as its argument, so it always follows
			// the Human currently set.
			HumanHelperEzVariableContext.Value = IoCSetup.Resolve<HumanReportHelper>(value);
		}
	}

	/// <summary>
	/// If Mail or its Battle is missing, null is returned without caching, so a later read tries
	/// the lookup again.
	/// </summary>
	protected virtual BattlePartyData Party
	{
		get
		{
			if (_party == null)
			{
				var reportMailData = Mail;
				if (reportMailData == null || reportMailData.Battle == null)
				{
					return null;
				}
				_party = (_attacker ? reportMailData.Battle.Attacker : reportMailData.Battle.Defender);
			}
			return _party;
		}
	}

	/// <summary>
	/// Each branch compares _attacker with whether ResultType is Win through XOR, which is true
	/// when exactly one of them holds. The negated form means the attacker won on Win and the
	/// defender won otherwise; the plain form reverses that.
	/// </summary>
	protected bool IsWon
	{
		get
		{
			if (Mail.IsAlliance)
			{
				switch (Mail.AllianceType)
				{
				case Braredex.Vikings.Server.API.MessageType.AllianceBattleWin:
				case Braredex.Vikings.Server.API.MessageType.AllianceBattleDraw:
					// Attacker with a Win result: true ^ true is false, negated gives true;
					// defender with Win: false ^ true is true, negated gives false.
					return !(_attacker ^ Battle.ResultType == Braredex.Vikings.Server.API.BattleResultType.Win);
				case Braredex.Vikings.Server.API.MessageType.AllianceHelpBattleLose:
				case Braredex.Vikings.Server.API.MessageType.AllianceHelpBattleWin:
					// Help battles use the reversed reading: attacker with a Win result yields
					// false.
					return _attacker ^ Battle.ResultType == Braredex.Vikings.Server.API.BattleResultType.Win;
				default:
					// Any other alliance message type counts as not won.
					return false;
				}
			}
			switch (Battle.Type)
			{
			case Braredex.Vikings.Server.API.BattleMailType.ConqueringWinDefenser:
			case Braredex.Vikings.Server.API.BattleMailType.DefenseLose:
			case Braredex.Vikings.Server.API.BattleMailType.ConqueringDraw:
				// For these mail types the reversed reading applies, so a defender (false) with a
				// non-Win result gives false ^ false, which is false.
				return _attacker ^ Battle.ResultType == Braredex.Vikings.Server.API.BattleResultType.Win;
			default:
				// Every other battle type uses the direct reading, for example attacker with Win
				// gives true.
				return !(_attacker ^ Battle.ResultType == Braredex.Vikings.Server.API.BattleResultType.Win);
			}
		}
	}

	public ReportMailBattlePartyBlock(bool attacker, string prefabName)
		: base(prefabName, false)
	{
		_attacker = attacker;
	}

	public void InfoBtnClick()
	{
		OpenEnemyPanel();
	}

	public void GoToPosition()
	{
		NavigateToLocation();
	}

	/// <summary>
	/// PressStart and PressEnd switch the click effect on and off for the length of a press.
	/// </summary>
	public void PressStart()
	{
		ClickEffectEnable = true;
	}

	public void PressEnd()
	{
		ClickEffectEnable = false;
	}

	public override void Clean()
	{
		base.Clean();
		// Drops a subscription left by an info request whose reply never came, so the manager no
		// longer calls into a cleaned block.
		CoreBase.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
	}

	protected void AddAvatar()
	{
		if (_user == null)
		{
			return;
		}
		Helper.LoadUserAvatar(_user, AvatarProperty);
	}

	protected virtual void AddHeroAvatar()
	{
		if (Human == null || Human.HumanData == null)
		{
			return;
		}
		// Only the first icon is used; a missing or empty icon leaves HeroAvatar at its previous
		// value.
		var icon = Human.GetIcon(0);
		if (string.IsNullOrEmpty(icon))
		{
			return;
		}
		// The icon is unloaded with NormalSkipUnload before loading; HeroAvatar changes only when
		// the load callback delivers the texture.
		Bundles.Textures.UnloadAsset(icon, UnloadType.NormalSkipUnload);
		Bundles.Textures.Load(new LoadWaiter<Texture2D>
		{
			Preload = false,
			sender = this,
			Callback = delegate(Texture2D texture)
			{
				HeroAvatar = texture;
			}
		}, icon);
	}

	protected bool IsFantomVisible()
	{
		// A FantomId of zero or below, or no Human, counts as not visible.
		return Human != null && Human.FantomId > 0;
	}

	private void OpenEnemyPanel()
	{
		if (_user == null)
		{
			return;
		}
		// The handler is attached before the request is sent, so a reply cannot come back before
		// anything is listening for it.
		CoreBase.Game.EnemyManager.StatisticReceived += UserStatisticReceivedHandler;
		CoreBase.Game.EnemyManager.RequestStatistic(_user.Id);
	}

	private void NavigateToLocation()
	{
		if (_user != null)
		{
			// The point carries the kingdom id as well as X and Y, so navigation goes to the
			// user's kingdom and not only to matching coordinates.
			Point coordinate = new Point(_user.Location.Point.X, _user.Location.Point.Y, _user.Location.KingdomId);
			CoreBase.Game.KingdomManager.NavigateToLocation(coordinate, true, default(Vector2));
		}
	}

	private void UserStatisticReceivedHandler(UserStatistic user)
	{
		// Statistics of other players, asked for elsewhere, are not this block's.
		if (user.User.Id != _user.Id)
		{
			return;
		}
		// Unsubscribing on its player's reply ties the handler to one request and opens the panel
		// for it once.
		CoreBase.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
		PanelManager.ShowEnemyPlayerPanel(user, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
	}
}
