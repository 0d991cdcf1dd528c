/*
 * A message block with an extra button that opens the alliance panel and plays the alliance sound.
 * It sizes flexibly in both directions and captions the button with the localized alliances label.
 */
using EZData;

public class ThroneBattleAllianceMemberMessageBlock : MessageBlock
{
	public ThroneBattleAllianceMemberMessageBlock(string text) : base(text, "Competitions/ThroneBattle/ThroneBattleAllianceMemberMessageBlock")
	{
	}

	private readonly Property<string> _privateAllianceButtonCaptionProperty = new Property<string>();

	public Property<string> AllianceButtonCaptionProperty
	{
	    get { return _privateAllianceButtonCaptionProperty; }
	}

	public string AllianceButtonCaption
	{
	    get { return AllianceButtonCaptionProperty.GetValue(); }
        set { AllianceButtonCaptionProperty.SetValue(value); }
	}

	public void AllianceButtonClick()
	{
		// The panel type comes from the IoC container rather than being fixed here.
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AlliancePanel>());
		SoundManager.Instance.PlaySoundByName("alliance", string.Empty);
	}

	protected override void CreateControls()
	{
	    base.CreateControls();

	    IsFlexibleHeight = IsFlexibleWidth = true;
		AllianceButtonCaption = Language.Common.Alliances;
	}
}
