using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The spacings, borders and side blocks PanelManager puts between the parts of a report; the
/// game's override changes what differs in its look.
/// </summary>
public class MailReportHelper
{
	/// <summary>
	/// True when the report's picture goes above its short information.
	/// </summary>
	public virtual bool IsImageOnPageTop
	{
		get { return false; }
	}

	public virtual void AddTopControl(Scroll scroll)
	{
		scroll.AddChild(new VBorderSpacingControl(10));
	}

	public virtual void AddReportMailImage(Scroll scroll)
	{
		scroll.AddChild(new DynamicControl("Mail/Report/Block/ReportMailImage"));
	}

	public virtual void AddTopPanelBorder(Scroll scroll)
	{
		scroll.AddChild(new VBorderSpacingControl(4));
	}

	public virtual void AddCommonBlockSpacing(Scroll scroll)
	{
		scroll.AddChild(new VBorderSpacingControl(10));
	}

	public virtual void AddSpacingBeforeDetails(Scroll scroll)
	{
		scroll.AddChild(new VBorderSpacingControl(10));
	}

	public virtual void AddBeforeDetailsSpacing(Scroll scroll)
	{
		scroll.AddChild(new VBorderSpacingControl(10));
	}

	public virtual void AddReinforcementBlock(Scroll scroll)
	{
		scroll.AddChild(new MessageBlock(Language.Mail_Dialog.ArrivedReinforcements));
	}

	/// <summary>
	/// Wonders and thrones are held by alliances, so their reports show the alliance, not a player.
	/// </summary>
	public bool IsWonderTypeMail(LocationType type)
	{
		return type == LocationType.Wonder || type == LocationType.Throne;
	}

	/// <summary>
	/// The alliance of one side; a wonder's side already shows its alliance, so it gets an empty block.
	/// </summary>
	public virtual void AddAllianceInfoBlock(bool attacker, DynamicControl layout, LocationType type)
	{
		layout.AddChild(IsWonderTypeMail(type) ? CreateEmptyBlock(attacker) : new UserAllianceInfoBlock(attacker));
	}

	/// <summary>
	/// The attacker's alliance beside the defender's in a defence report.
	/// </summary>
	public virtual void AddEnemyAllianceInfoBlockInThroneDefence(DynamicControl layout, LocationType type, bool isAttackerVictory)
	{
		layout.AddChild(new UserAllianceInfoBlock(true));
	}

	public virtual DynamicControl CreateEmptyBlock(bool isAttackerMine)
	{
		return new ReportMailEmptyBlock(isAttackerMine);
	}
}
