/*
 * Renders one chat line from a prefab whose labels and icons are reached through a
 * BaseMessageHelper. It lays out optional emperor, VIP and rank icons before the sender's name,
 * then pads the message text with spaces so its first line starts after them. The constructors
 * only choose icon sprite names. CreateControls, run once the prefab exists, fills the labels and
 * does the first layout, and SetActive repeats that work each time the content is shown again.
 * While shown, the line listens for name updates on its ChatData and lays itself out again on each
 * one. Clicking a map point navigates there; clicking the name opens a player panel or an alliance
 * member panel, fetching member data first when it isn't loaded.
 */
using System;
using System.Text;
using Data;
using Veltelix;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Capture;
using UnityEngine;

public class BaseMessage : DynamicControl
{
	/// <summary>
	/// Lets the owner supply a name color; returning true overrides the red, grey and default rules
	/// in GetNameColor.
	/// </summary>
	public delegate bool GetNameColorDelegate(ChatData chatData, out Color color);

	/// <summary>
	/// One buffer shared by every instance and cleared at the start of each layout, so its contents
	/// are only meaningful right after being built.
	/// </summary>
	protected static readonly StringBuilder _spaceBuilder = new StringBuilder();

	protected BaseMessageHelper _helper;

	protected ChatData _chatData;

	protected ChatInputFieldControl _chatFieldControl;

	/// <summary>
	/// When true, GetName puts the alliance tag before the sender's name.
	/// </summary>
	protected bool _needTag;

	private AllianceMemberRoleType _rank;

	private UIWidget _nameWidget;

	public GetNameColorDelegate NameColorGetter;

	public bool RankEnabled
	{
		get
		{
			return _helper.Rank.gameObject.activeSelf;
		}
		set
		{
			_helper.Rank.gameObject.SetActive(value);
		}
	}

	public bool VipEnabled
	{
		get
		{
			return _helper.Vip.gameObject.activeSelf;
		}
		set
		{
			_helper.Vip.gameObject.SetActive(value);
		}
	}

	public string VipSprite { get; protected set; }

	public string RankSprite { get; protected set; }

	public Vector3 VipPosition
	{
		get
		{
			return _helper.Vip.transform.localPosition;
		}
		set
		{
			_helper.Vip.transform.localPosition = value;
		}
	}

	public Vector3 RankPosition
	{
		get
		{
			return _helper.Rank.transform.localPosition;
		}
		set
		{
			_helper.Rank.transform.localPosition = value;
		}
	}

	public Vector3 NamePosition
	{
		get
		{
			return _helper.Name.transform.localPosition;
		}
		set
		{
			_helper.Name.transform.localPosition = value;
		}
	}

	public Vector3 MessagePosition
	{
		get
		{
			return _helper.Message.transform.localPosition;
		}
		set
		{
			_helper.Message.transform.localPosition = value;
		}
	}

	public string Time
	{
		get
		{
			return _helper.Time.text;
		}
		set
		{
			_helper.Time.text = value;
		}
	}

	public string Name
	{
		get
		{
			return _helper.Name.text;
		}
		set
		{
			_helper.Name.text = value;
		}
	}

	public string Message
	{
		get
		{
			return _helper.Message.text;
		}
		set
		{
			_helper.Message.text = value;
		}
	}

	public Color MessageColor
	{
		get
		{
			return _helper.Message.color;
		}
		set
		{
			_helper.Message.color = value;
		}
	}

	public bool EmperorEnable
	{
		get
		{
			return _helper.Emperor.gameObject.activeSelf;
		}
		set
		{
			_helper.Emperor.gameObject.SetActive(value);
		}
	}

	public string EmperorText
	{
		get
		{
			return _helper.Emperor.text;
		}
		set
		{
			_helper.Emperor.text = value;
		}
	}

	public Vector3 EmperorPosition
	{
		get
		{
			return _helper.Emperor.transform.localPosition;
		}
		set
		{
			_helper.Emperor.transform.localPosition = value;
		}
	}

	public override Point PreferableSize
	{
		get
		{
			// Hands the message label's current height to the size controller before the base
			// computes the size, so the row grows with wrapped text.
			_preferableSizeController.SetParameter("messageHeight", (int)_helper.Message.localSize.y);
			return base.PreferableSize;
		}
	}

	/// <summary>
	/// Picks sprite names only; CreateControls later shows an icon only when its name isn't empty,
	/// so rank none or a non-VIP sender means no icon.
	/// </summary>
	public BaseMessage(ChatData chatData, ChatInputFieldControl chatFieldControl, AllianceMemberRoleType rank = AllianceMemberRoleType.none, string prefabName = "ChatPanel/ChatMessage")
		: base(prefabName)
	{
		_chatData = chatData;
		_chatFieldControl = chatFieldControl;
		_rank = rank;
		RankSprite = ((rank != AllianceMemberRoleType.none) ? ChatIconsHelper.GetRankIconNameByRank(rank) : string.Empty);
		VipSprite = (chatData.IsVip ? ChatIconsHelper.GetVipIconNameByVipLevel(_chatData.VipLevel) : string.Empty);
	}

	/// <summary>
	/// Leaves RankSprite null, so this form never shows a rank icon, and turns on the alliance tag
	/// in the name when needTag is set.
	/// </summary>
	public BaseMessage(ChatData chatData, ChatInputFieldControl chatFieldControl, bool needTag)
		: base("ChatPanel/ChatMessage")
	{
		_chatData = chatData;
		_chatFieldControl = chatFieldControl;
		VipSprite = (chatData.IsVip ? ChatIconsHelper.GetVipIconNameByVipLevel(_chatData.VipLevel) : string.Empty);
		_needTag = needTag;
	}

	/// <summary>
	/// Only a Point parameter does anything here; any other value, such as a string handled by a
	/// subclass, falls through.
	/// </summary>
	public virtual void ElementClick(object param)
	{
		Point point = param as Point;
		if (!(point == null))
		{
			CoreBase.Game.KingdomManager.NavigateToLocation(point);
		}
	}

	/// <summary>
	/// Ignores clicks on the viewer's own name. Without an alliance it opens the plain player
	/// panel; with an alliance whose member list isn't loaded, it requests the alliance info and
	/// opens the member panel once AllianceInfoGetted receives it.
	/// </summary>
	public virtual void NameClick()
	{
		if (CoreBase.Game.User.Id == _chatData.UserId)
		{
			return;
		}
		SoundManager.Instance.PlaySoundByName("click_base");
		if (CoreBase.Game.User.Alliance == null)
		{
			OpenUserPanel();
		}
		else if (CoreBase.Game.User.Alliance.Members == null)
		{
			CoreBase.Game.AllianceManager.GetAllianceInfo(CoreBase.Game.User.Alliance.Id);
			CoreBase.Server.Alliance.AllianceInfo += AllianceInfoGetted;
		}
		else
		{
			OpenAllianceUserPanel(CoreBase.Game.User.Alliance);
		}
	}

	/// <summary>
	/// Drops both subscriptions so a discarded line no longer reacts to name updates or late
	/// alliance info.
	/// </summary>
	public override void Clean()
	{
		base.Clean();
		_chatData.NameUpdateEvent -= OnNameUpdateHandler;
		CoreBase.Server.Alliance.AllianceInfo -= AllianceInfoGetted;
	}

	/// <summary>
	/// Acts only on a change of state. Hiding unsubscribes from name updates. Showing reapplies
	/// sprites, time and colors, resubscribes, and lays out before measuring the width, because the
	/// width is read from the padded text's printed size.
	/// </summary>
	public void SetActive(bool active)
	{
		if (_helper.Content.activeSelf != active)
		{
			_helper.Content.SetActive(active);
			if (!active)
			{
				_chatData.NameUpdateEvent -= OnNameUpdateHandler;
				return;
			}
			if (VipEnabled)
			{
				_helper.Vip.spriteName = VipSprite;
			}
			if (RankEnabled)
			{
				_helper.Rank.spriteName = RankSprite;
			}
			Time = _chatData.Time.ToString("HH:mm");
			UpdateMessageColor();
			_chatData.NameUpdateEvent += OnNameUpdateHandler;
			UpdateElementsPosition();
			UpdateEvents();
			UpdateMessageWidth();
		}
	}

	protected virtual void UpdateMessageColor()
	{
		// Messages from other users and the viewer's own messages get two different fixed colors.
		MessageColor = ((_chatData.UserId != CoreBase.Game.User.Id) ? new Color(0.863f, 0.647f, 0.388f) : new Color(1f, 0.894f, 0.612f));
	}

	/// <summary>
	/// If the prefab lacks a BaseMessageHelper, it logs and stops with every label unset. Icon
	/// visibility is set before UpdateElementsPosition, which reads it, and the plain message
	/// assigned here is replaced there by its space-padded form.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		_helper = Instance.GetComponent<BaseMessageHelper>();
		if (!_helper)
		{
			CoreBase.LogError("Failed to find BaseMessageHelper component");
			return;
		}
		RankEnabled = !string.IsNullOrEmpty(RankSprite);
		VipEnabled = !string.IsNullOrEmpty(VipSprite);
		if (_helper.Emperor != null)
		{
			EmperorEnable = _chatData.CaptureType == CaptureType.emperor;
			if (EmperorEnable)
			{
				EmperorText = Language.EmperorKingdom.DesignationInChat_Ruler;
			}
		}
		Name = GetName();
		Time = _chatData.Time.ToString("HH:mm");
		UpdateNameColor();
		Message = Helper.ParseChatPositions(_chatData.Message);
		UpdateElementsPosition();
		UpdateMessageWidth();
	}

	protected virtual void UpdateNameColor()
	{
		_helper.Name.color = GetNameColor();
	}

	/// <summary>
	/// Checked in order: the NameColorGetter override, red for another kingdom, grey for a phantom
	/// mismatch, otherwise a default color.
	/// </summary>
	protected virtual Color GetNameColor()
	{
		if (NameColorGetter(_chatData, out var color))
		{
			return color;
		}
		if (IsRedName())
		{
			return new Color(1f, 0f, 0f);
		}
		if (IsGreyName())
		{
			return new Color(0.66f, 0.66f, 0.66f);
		}
		return new Color(1f, 0.521f, 0.262f);
	}

	protected bool IsRedName()
	{
		// A BaseKingdomId of 0 never counts as another kingdom.
		if (_chatData.BaseKingdomId != 0 && _chatData.BaseKingdomId != CoreBase.Game.User.GetBaseKingdomId())
		{
			return true;
		}
		return false;
	}

	protected bool IsGreyName()
	{
		if (CoreBase.Game.User.Id == _chatData.UserId)
		{
			return false;
		}
		// Grey when exactly one side has a phantom: the viewer's current city has one and the
		// sender doesn't, or the reverse.
		return (CoreBase.Game.User.CurrentCity.CityPhantom != null && !_chatData.HasPhantom) || (CoreBase.Game.User.CurrentCity.CityPhantom == null && _chatData.HasPhantom);
	}

	/// <summary>
	/// With tag ABC and name Bob this gives "[FFFFFF][ABC][-] Bob: ", or "Bob: " without the tag.
	/// </summary>
	protected virtual string GetName()
	{
		if (!_needTag)
		{
			return _chatData.FirstName + ": ";
		}
		return GetAllianceTag() + " " + _chatData.FirstName + ": ";
	}

	protected string GetAllianceTag()
	{
		// Uses NGUI color markup, so the bracketed tag renders in white and the text after it
		// returns to the label's own color.
		return "[FFFFFF][" + _chatData.AllianceTag + "][-]";
	}

	/// <summary>
	/// Points every UIForwardEvents under the content node, inactive ones included, at the parent
	/// control's GameObject; it returns quietly if there is no content node.
	/// </summary>
	private void UpdateEvents()
	{
		Transform transform = Find("content");
		if (!transform)
		{
			return;
		}
		UIForwardEvents[] componentsInChildren = transform.GetComponentsInChildren<UIForwardEvents>(includeInactive: true);
		if (componentsInChildren != null)
		{
			GameObject instance = Parent.Instance;
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				componentsInChildren[i].target = instance;
			}
		}
	}

	private void OnNameUpdateHandler()
	{
		// The height is read before and after rebuilding, so the parent is laid out again only
		// when the new name changes the row height.
		int y = PreferableSize.Y;
		Name = GetName();
		UpdateNameColor();
		UpdateElementsPosition();
		UpdateMessageWidth();
		// Refreshes the label now so the PreferableSize read below sees the new message height.
		_helper.Message.Update();
		if (y != PreferableSize.Y)
		{
			UIWidget.height = PreferableSize.Y;
			Parent.Update();
		}
	}

	protected virtual void UpdateMessageWidth()
	{
		// Shrinks the label to the width of the text it actually printed.
		_helper.Message.width = (int)_helper.Message.printedSize.x;
	}

	/// <summary>
	/// Places icons left to right from x 78 and turns their widths plus the name width into leading
	/// spaces, one per 6 units, rounded. Example: no emperor, VIP and rank shown, name 100 wide:
	/// VIP at 78, rank at 116, name at 148; 38 + 32 + 100 = 170, and 170 / 6 ≈ 28.3 gives 28 spaces
	/// before the message, which starts at x 78.
	/// </summary>
	protected virtual void UpdateElementsPosition()
	{
		int num = 78;
		float num2 = 0f;
		if (_helper.Emperor != null && EmperorEnable)
		{
			// With an emperor label 60 wide, it is centred at 78 + 45 = 123, and everything after
			// it moves right by 110.
			int num3 = (int)_helper.Emperor.localSize.x;
			int num4 = num3 / 2 + 15;
			int num5 = num3 + 15 + 35;
			EmperorPosition = new Vector3(num + num4, -10f);
			num2 += num5;
			num += num5;
		}
		if (VipEnabled)
		{
			VipPosition = new Vector3(num, 5f);
			num += 38;
			num2 += 38f;
		}
		if (RankEnabled)
		{
			RankPosition = new Vector3(num, 0f);
			num += 32;
			num2 += 32f;
		}
		NamePosition = new Vector3(num, 0f);
		num2 += _helper.Name.localSize.x;
		num2 /= 6f;
		_spaceBuilder.Remove(0, _spaceBuilder.Length);
		for (int i = 0; i < Math.Round(num2); i++)
		{
			_spaceBuilder.Append(" ");
		}
		MessagePosition = new Vector3(78f, 0f);
		Message = Helper.ParseChatPositions(_spaceBuilder.ToString() + _chatData.Message);
	}

	private void AllianceInfoGetted(AllianceData alliance)
	{
		// Unsubscribes first, so this response is handled once.
		CoreBase.Server.Alliance.AllianceInfo -= AllianceInfoGetted;
		OpenAllianceUserPanel(alliance);
	}

	private void OpenUserPanel()
	{
		PanelData panelData = new PanelData();
		panelData.Set("ChatData", _chatData);
		panelData.Set("ChatContoll", _chatFieldControl);
		PanelManager.Instance.OpenPanel(typeof(ChatPlayerDialog), panelData);
	}

	/// <summary>
	/// Opens the member panel only when the sender is in this alliance's member list; otherwise it
	/// falls back to the plain player panel.
	/// </summary>
	private void OpenAllianceUserPanel(AllianceData alliance)
	{
		var list = alliance.Members.List;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].User.Id == _chatData.UserId)
			{
				PanelData panelData = new PanelData();
				panelData.Set("ChatData", _chatData);
				panelData.Set("ChatContoll", _chatFieldControl);
				panelData.Set("fromChat", true);
				panelData.Set("caption", Language.Alliance_PlayerIn_PlayerMenu_Screen.Win_Name);
				panelData.Set("allianceMemberData", list[i]);
				PanelManager.Instance.OpenPanel(typeof(AlliancePlayerMenuDialog), panelData);
				return;
			}
		}
		OpenUserPanel();
	}
}
