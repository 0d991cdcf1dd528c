/*
 * Shows a shared report mail as a chat line, using the system message prefab and a report icon.
 * The name label is hidden; the report data weaves the name into the message text instead.
 * Clicking the user link opens the sender's panel. Clicking the report link loads the shared mail
 * from the server and opens MailSharedPanel when it arrives. A waiting flag and two event
 * subscriptions allow only one load at a time.
 */
using System.Text;
using Data;
using Veltelix;
using Braredex.Vikings.Server.API;
using Server;

public class SharedReportMessage : BaseMessage
{
	private bool _waitingResponse;

	protected ReportMailSharedData MailData => _chatData.MessageData.ReportMail;

	public SharedReportMessage(ChatData chatData, ChatInputFieldControl chatFieldControl, AllianceMemberRoleType rank = AllianceMemberRoleType.none)
		: base(chatData, chatFieldControl, rank, "ChatPanel/SystemChatMessage")
	{
		// Puts the report icon in the rank slot whatever rank is passed.
		RankSprite = Veltelix.ChatIconsHelper.SharedReportIcon;
	}

	public override void Clean()
	{
		base.Clean();
		BasePlugin.Waiting -= WaitUseCommandHandler;
		CoreBase.Server.Mail.MailOpen -= MailOpenHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		_helper.Name.gameObject.SetActive(value: false);
	}

	/// <summary>
	/// Unlike the base, the padding counts only icon widths, since the name label is hidden and the
	/// name appears inside the report text, colored with GetNameColor as hex.
	/// </summary>
	protected override void UpdateElementsPosition()
	{
		int num = 78;
		float num2 = 0f;
		if (_helper.Emperor != null && EmperorEnable)
		{
			int num3 = (int)_helper.Emperor.localSize.x;
			int num4 = num3 / 2 + 15;
			int num5 = num3 + 15 + 35;
			EmperorPosition = new UnityEngine.Vector3(num + num4, -10f);
			num2 += num5;
			num += num5;
		}
		if (VipEnabled)
		{
			VipPosition = new UnityEngine.Vector3(num, 5f);
			num += 38;
			num2 += 38f;
		}
		if (RankEnabled)
		{
			RankPosition = new UnityEngine.Vector3(num, 0f);
			num += 32;
			num2 += 32f;
		}
		NamePosition = new UnityEngine.Vector3(num, 0f);
		StringBuilder spaceBuilder = _spaceBuilder;
		int length = _spaceBuilder.Length;
		spaceBuilder.Remove(0, length);
		float num6 = num2;
		num6 /= 6f;
		for (int i = 0; i < System.Math.Round(num6); i++)
		{
			spaceBuilder.Append(" ");
		}
		MessagePosition = new UnityEngine.Vector3(78f, 0f);
		Message = Helper.ParseChatPositions(_spaceBuilder.ToString() + MailData.GetMessage(GetName(), Helper.ColorToHex(GetNameColor())));
	}

	/// <summary>
	/// No trailing colon, because the name is embedded in the report text.
	/// </summary>
	protected override string GetName()
	{
		if (!_needTag)
		{
			return _chatData.FirstName;
		}
		return GetAllianceTag() + " " + _chatData.FirstName;
	}

	/// <summary>
	/// Left empty so the prefab's own message color is kept.
	/// </summary>
	protected override void UpdateMessageColor()
	{
	}

	public override void ElementClick(object param)
	{
		base.ElementClick(param);
		string text = param as string;
		if (!string.IsNullOrEmpty(text))
		{
			switch (text)
			{
			case "usr":
				NameClick();
				break;
			case "rpt":
				OpenMail();
				break;
			}
		}
	}

	private void OpenMail()
	{
		// The flag blocks repeat loads until the waiting callback reports a nonzero type.
		if (!_waitingResponse)
		{
			_waitingResponse = true;
			CoreBase.Server.Mail.MailOpen += MailOpenHandler;
			BasePlugin.Waiting += WaitUseCommandHandler;
			CoreBase.Server.Mail.LoadMailShared(MailData.MailKey, MailData.MailGroup);
		}
	}

	private void WaitUseCommandHandler(string v1, CommandWaitingType type, int error)
	{
		// A nonzero waiting type clears the flag and both subscriptions.
		if (type != 0)
		{
			_waitingResponse = false;
			BasePlugin.Waiting -= WaitUseCommandHandler;
			CoreBase.Server.Mail.MailOpen -= MailOpenHandler;
		}
	}

	private void MailOpenHandler(MailReportEventData eventData)
	{
		if (eventData.List.Count != 0)
		{
			ReportMailData reportMailData = eventData.List[0];
			reportMailData.IsFull = true;
			reportMailData.IsShared = true;
			PanelData panelData = new PanelData();
			panelData.Set("mail", reportMailData);
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<MailSharedPanel>(), panelData);
		}
	}

	protected override void UpdateMessageWidth()
	{
		// A fixed span from the message x to 640; with x 78 the label is 562 wide.
		_helper.Message.width = 640 - (int)MessagePosition.x;
	}
}
