/// <summary>
/// Attention dialog whose caption close button backs out of the panel. It shows either the alliance
/// research content or the researcher content, chosen by the "allianceResearch" flag in Data.
/// </summary>
public class ResearchIsInProcessDialog : DynamicDialog
{
    /// <summary>
    /// Set only in the non-alliance branch; it stays null for alliance research.
    /// </summary>
    private ResearchIsInProgressWithSecondResearcher _content;

    public ResearchIsInProcessDialog() :
        base("EmptyDialogWithShading")
    {
        
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        var caption = new DialogCaptionControl(null, null, 570);
        caption.Text = Language.Message.Attention;
        caption.CloseButtonVisible = true;
        caption.CloseClicked += CaptionCloseClickedHandler;

        AddChild(caption);

        DontCleanPanel = true;

        if (Data.Get<bool>("allianceResearch"))
        {
            AddChild(IoCSetup.Resolve<AllianceResearchIsInProgressContainer>());
        }
        else
        {
            _content = IoCSetup.Resolve<ResearchIsInProgressWithSecondResearcher>();
            AddChild(_content);
        }
    }

    private void CaptionCloseClickedHandler()
    {
        PanelManager.Back();
    }
}
