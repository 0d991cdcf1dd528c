/// <summary>
/// The active counselor's figures on the top panel.
/// </summary>
public class CounselorUpPanelContext : HumanUpPanelContext
{
	protected override HumanDataProvider Provider { get { return ActiveCounselorDataProvider.Instance; } }
}
