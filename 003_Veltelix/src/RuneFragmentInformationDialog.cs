/// <summary>
/// Dialog that puts a rune fragment text provider into its Data, uses the provider's stone info
/// caption as the title, and adds the fragment information content below it.
/// </summary>
public class RuneFragmentInformationDialog : DynamicDialog
{
    public RuneFragmentInformationDialog():base("EmptyDialogWithShading")
    {
        
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        var textProvider = IoCSetup.Resolve<RuneFragmentTextProvider>();

        // The provider is stored before the content is resolved and added.
        Data.Set("textProvider", textProvider);

        DialogCaptionControl caption = new DialogCaptionControl(textProvider.StoneInfoCaption, "DialogCaption", 570);
        AddChild(caption);

        RuneFragmentInformationContent content = IoCSetup.Resolve<RuneFragmentInformationContent>();
        AddChild(content);
    }
}
