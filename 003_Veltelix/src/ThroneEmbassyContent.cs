/// <summary>
/// Diplomacy building details UI panel for Embassy building
/// </summary>
public class ThroneEmbassyContent : BuildingContentControl
{
  /// <summary>
  /// Null until CreateControls runs, which resolves it from the container and adds it as a child.
  /// </summary>
  private ThroneEmbassyListContent _listClass;
	/// <summary>
	/// Constructor
	/// </summary>
	public ThroneEmbassyContent(string prefab = "EmptyControlWithBackground") : base(prefab)
	{
  }

  protected override void CreateControls()
	{
		base.CreateControls();

		_listClass = IoCSetup.Resolve<ThroneEmbassyListContent>();
		// Every reinforce clicked in the list reaches DefenceClickedHandler, which plays the click
		// sound and then opens that reinforce's details.
		_listClass.Clicked += DefenceClickedHandler;
		AddChild(_listClass);
	}

  private void DefenceClickedHandler(Data.ReinforceData reinforce)
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		SelectDefence(reinforce);
	}

  private void SelectDefence(Data.ReinforceData reinforce)
	{
    // Passes this panel's world location along with the reinforce.
    PanelManager.OpenEmbassyReinforceDetails(reinforce, true, true, true, Data.WorldLocation);
  }
}
