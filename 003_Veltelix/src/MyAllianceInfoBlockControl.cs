/// <summary>
/// Shows the player's own alliance: tag and name, leader, power, members against the maximum, and
/// its crest. CreateControls sets the captions, draws the data once and subscribes to
/// AllianceManager.AllianceChanged, and Clean removes that subscription. After that, only Update
/// notifications redraw the view. Every value is read from CoreBase.Game.User.Alliance, which must
/// be set while this control is alive.
/// </summary>
public class MyAllianceInfoBlockControl : AllianceItemWithCrest
{
	/// <summary>
	/// Bindable text properties; the string properties below read and write these.
	/// </summary>
	private readonly EZData.Property<string> _privateAllianceNameProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateLeaderCaptionProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateLeaderValueProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privatePowerCaptionProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privatePowerValueProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateMembersValueProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateMembersCaptionProperty = new EZData.Property<string>();

	/// <summary>
	/// Only passes the prefab path to AllianceItemWithCrest; no other setup happens here.
	/// </summary>
	public MyAllianceInfoBlockControl() : base("AlliancePanel/MyAllianceInfoBlockControl")
	{


	}

	public EZData.Property<string> AllianceNameProperty { [System.Diagnostics.DebuggerStepThrough] get { return _privateAllianceNameProperty; } }

	public string AllianceName { 
		[System.Diagnostics.DebuggerStepThrough]
		get { return AllianceNameProperty.GetValue(); } 
		[System.Diagnostics.DebuggerStepThrough] set { 
			AllianceNameProperty.SetValue(value);
		} 
	} 



	public EZData.Property<string> LeaderCaptionProperty { [System.Diagnostics.DebuggerStepThrough] get { return _privateLeaderCaptionProperty; } }

	public string LeaderCaption { 
		[System.Diagnostics.DebuggerStepThrough]
		get { return LeaderCaptionProperty.GetValue(); } 
		[System.Diagnostics.DebuggerStepThrough] set { 
			LeaderCaptionProperty.SetValue(value);
		} 
	} 



	public EZData.Property<string> LeaderValueProperty { [System.Diagnostics.DebuggerStepThrough] get { return _privateLeaderValueProperty; } }

	public string LeaderValue { 
		[System.Diagnostics.DebuggerStepThrough]
		get { return LeaderValueProperty.GetValue(); } 
		[System.Diagnostics.DebuggerStepThrough] set { 
			LeaderValueProperty.SetValue(value);
		} 
	} 



	public EZData.Property<string> PowerCaptionProperty { [System.Diagnostics.DebuggerStepThrough] get { return _privatePowerCaptionProperty; } }

	public string PowerCaption { 
		[System.Diagnostics.DebuggerStepThrough]
		get { return PowerCaptionProperty.GetValue(); } 
		[System.Diagnostics.DebuggerStepThrough] set { 
			PowerCaptionProperty.SetValue(value);
		} 
	} 



	public EZData.Property<string> PowerValueProperty { [System.Diagnostics.DebuggerStepThrough] get { return _privatePowerValueProperty; } }

	public string PowerValue { 
		[System.Diagnostics.DebuggerStepThrough]
		get { return PowerValueProperty.GetValue(); } 
		[System.Diagnostics.DebuggerStepThrough] set { 
			PowerValueProperty.SetValue(value);
		} 
	} 



	public EZData.Property<string> MembersValueProperty { [System.Diagnostics.DebuggerStepThrough] get { return _privateMembersValueProperty; } }

	public string MembersValue { 
		[System.Diagnostics.DebuggerStepThrough]
		get { return MembersValueProperty.GetValue(); } 
		[System.Diagnostics.DebuggerStepThrough] set { 
			MembersValueProperty.SetValue(value);
		} 
	} 



	public EZData.Property<string> MembersCaptionProperty { [System.Diagnostics.DebuggerStepThrough] get { return _privateMembersCaptionProperty; } }

	public string MembersCaption { 
		[System.Diagnostics.DebuggerStepThrough]
		get { return MembersCaptionProperty.GetValue(); } 
		[System.Diagnostics.DebuggerStepThrough] set { 
			MembersCaptionProperty.SetValue(value);
		} 
	}

	/// <summary>
	/// Unsubscribes so the alliance manager stops calling a cleaned control.
	/// </summary>
	public override void Clean() 
	{
		base.Clean();
		CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChanged;
	}

	/// <summary>
	/// Captions are fixed here and UpdateView does not touch them; it redraws only the alliance
	/// values.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		LeaderCaption = Language.Alliance_PlayerNotIn_Dialog.Leader;
		PowerCaption = Language.Alliance_PlayerNotIn_Dialog.Power;
		MembersCaption = Language.Alliance_PlayerNotIn_Dialog.Participants;
		UpdateView();
		CoreBase.Game.AllianceManager.AllianceChanged += AllianceChanged;
	}

	/// <summary>
	/// Builds "[TAG] Name", so tag ABC and name Wolves give "[ABC] Wolves". Members show as
	/// count/maximum, e.g. "30/50", each formatted with a comma separator. The crest is set from
	/// Gerb, then Update refreshes the control.
	/// </summary>
	protected virtual void UpdateView()
	{
		AllianceName = "[" + CoreBase.Game.User.Alliance.Tag + "] " + CoreBase.Game.User.Alliance.Name;
		LeaderValue = DataHelper.GetUserName(CoreBase.Game.User.Alliance.Leader);
		PowerValue = Helper.FormatNumberWithSeparator(CoreBase.Game.User.Alliance.Power, ",", false); 
		MembersValue = string.Format("{0}/{1}", Helper.FormatNumberWithSeparator(CoreBase.Game.User.Alliance.MembersCount, ",", false), Helper.FormatNumberWithSeparator(CoreBase.Game.User.Alliance.MaxMembers, ",", false)); 
		InitCrest(CoreBase.Game.User.Alliance.Gerb);
		Update();
	}

	/// <summary>
	/// Any UpdateTypes value other than Update is ignored.
	/// </summary>
	private void AllianceChanged(UpdateTypes type) 
	{ 
		if (type == UpdateTypes.Update) 
		{ 
			UpdateView(); 
		} 
	}
}
