/// <summary>
/// Said when a research is asked for while another runs: speed the running one up, or hire the
/// second researcher to run two at once.
/// </summary>
public class ResearchIsInProgressWithSecondResearcher : DynamicControl
{
	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

	public ResearchIsInProgressWithSecondResearcher()
		: base("Dialogs/ResearchIsInProgressWithSecondResearcher")
	{
		Text = Language.Researches_Dialog.YouCantResearchNowAnotherOneIsInProgress;
	}

	public EZData.Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	public void SpeedUpClick()
	{
		foreach (string queueKey in CoreBase.Game.User.ResearchQueue.Keys)
		{
			PanelManager.Back();
			PanelManager.ShowResearchSpeedup(queueKey);
			return;
		}
	}

	public void HireClick()
	{
		PanelManager.Back();
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<HireSecondResearcherPanel>(), new PanelData { CityId = CoreBase.Game.User.CurrentCityId });
	}
}
