using Data;

/// <summary>
/// Base of the blocks a system mail is built from: each reads the mail the dialog shows
/// (PanelData "mail").
/// </summary>
public class SystemCommonBlock : DynamicControl
{
	public SystemCommonBlock(string prefabName) : base("SystemMail/" + prefabName)
	{
	}

	protected ReportMailData Mail
	{
		get { return Data == null ? null : Data.Get<MailData>("mail") as ReportMailData; }
	}

	protected SystemMailData System
	{
		get { return Mail != null ? Mail.System : null; }
	}

	protected AllianceData Alliance
	{
		get { return System != null ? System.Alliance : null; }
	}
}
