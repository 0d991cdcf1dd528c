/*
 * A clan row in the list. The constructor only stores the data; the shown values are filled in
 * CreateControls, so they appear when the control is created. AllianceSearchItemControlContainer
 * builds this row only once its slot comes into view, and forwards later BlockSendRequest calls to
 * it. Subclasses change the shown status, the member count and the info-button placement through
 * the three virtual methods. A join request hides its button at once, without waiting for the
 * server's answer.
 */
using Data;
using EZData;
using UnityEngine;

/// <summary>
/// A clan in the clan list: crest, name and tag, power, members, open or closed, and the buttons
/// to ask to join and to see the clan.
/// </summary>
public class AllianceSearchItemControl : AllianceItemWithCrest
{
	/// <summary>
	/// Protected so that subclasses can read the clan for their overrides.
	/// </summary>
	protected readonly AllianceData _allianceData;

	private readonly Property<string> _privateAllianceNameProperty = new Property<string>();
	private readonly Property<string> _privatePowerProperty = new Property<string>();
	private readonly Property<string> _privateMembersCountProperty = new Property<string>();
	private readonly Property<string> _privateAllianceTypeProperty = new Property<string>();
	private readonly Property<bool> _privateSendRequestVisibleProperty = new Property<bool>();
	private readonly Property<Vector3> _privateInfoBtnPositionProperty = new Property<Vector3>();
	/// <summary>
	/// Remembers the request state from construction until CreateControls applies it, and keeps it
	/// current afterwards.
	/// </summary>
	private bool _alreadySendRequest;

	public AllianceSearchItemControl(AllianceData allianceData, bool alreadySendRequest) : base("AlliancePanel/AllianceSearchItemControl")
	{
		_allianceData = allianceData;
		_alreadySendRequest = alreadySendRequest;
	}

	public AllianceData Alliance
	{
		get { return _allianceData; }
	}

	public Property<string> AllianceNameProperty { get { return _privateAllianceNameProperty; } }

	public string AllianceName
	{
		get { return AllianceNameProperty.GetValue(); }
		set { AllianceNameProperty.SetValue(value); }
	}

	public Property<string> PowerProperty { get { return _privatePowerProperty; } }

	public string Power
	{
		get { return PowerProperty.GetValue(); }
		set { PowerProperty.SetValue(value); }
	}

	public Property<string> MembersCountProperty { get { return _privateMembersCountProperty; } }

	public string MembersCount
	{
		get { return MembersCountProperty.GetValue(); }
		set { MembersCountProperty.SetValue(value); }
	}

	public Property<string> AllianceTypeProperty { get { return _privateAllianceTypeProperty; } }

	public string AllianceType
	{
		get { return AllianceTypeProperty.GetValue(); }
		set { AllianceTypeProperty.SetValue(value); }
	}

	/// <summary>
	/// The join button shows while the player has not yet asked this clan.
	/// </summary>
	public Property<bool> SendRequestVisibleProperty { get { return _privateSendRequestVisibleProperty; } }

	public bool SendRequestVisible
	{
		get { return SendRequestVisibleProperty.GetValue(); }
		set { SendRequestVisibleProperty.SetValue(value); }
	}

	public Property<Vector3> InfoBtnPositionProperty { get { return _privateInfoBtnPositionProperty; } }

	public Vector3 InfoBtnPosition
	{
		get { return InfoBtnPositionProperty.GetValue(); }
		set { InfoBtnPositionProperty.SetValue(value); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// Example: tag "ABC" and name "Wolves" give "[ABC] Wolves".
		AllianceName = string.Format("[{0}] {1}", _allianceData.Tag, _allianceData.Name);
		Power = Helper.ConvertDoubleNumberToString(_allianceData.Power);
		AllianceType = GetAllianceType();
		SetMembersCount();
		InitCrest(_allianceData.Gerb);
		// Done last, so the join button's visibility and the info button's place match the stored
		// flag.
		BlockSendRequest(_alreadySendRequest);
	}

	public void BlockSendRequest(bool blocked)
	{
		_alreadySendRequest = blocked;
		SendRequestVisible = !blocked;
		// Without the join button the info button moves to the middle.
		SetInfoButtonPosition(!SendRequestVisible);
	}

	/// <summary>
	/// Does nothing here; only subclasses that move the info button give it a body.
	/// </summary>
	protected virtual void SetInfoButtonPosition(bool isCentered)
	{
	}

	protected virtual string GetAllianceType()
	{
		// By default the status enum's name is shown as it stands.
		return _allianceData.AllianceStatus.ToString();
	}

	protected virtual void SetMembersCount()
	{
		// Example: 12 members of 30 allowed give "12/30".
		MembersCount = _allianceData.MembersCount + "/" + _allianceData.MaxMembers;
	}

	public void SendRequestClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		// The request goes with an empty message.
		CoreBase.Server.Alliance.SendRequestToAlliance(_allianceData.Id, string.Empty);
		// The button hides right away, so a second click cannot send the request twice.
		BlockSendRequest(true);
	}

	public void InfoClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		var data = new PanelData();
		// Both the id and the clan's data are passed to the panel.
		data.Set("allianceId", _allianceData.Id);
		data.Set("alliance", _allianceData);
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<EnemyAlliancePanel>(), data);
	}
}
