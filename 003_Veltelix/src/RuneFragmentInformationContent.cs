/*
 * Builds the vertical content of the rune fragment information view for the stone stored in Data
 * under "stone": a description, the rune icon, bonus rows and buttons, with spacers between them.
 * The width and height it reports are worked out while the children are added. Subclasses can
 * change the layout numbers through the virtual size and spacing methods.
 */
using Braredex.Vikings.Server.API.Dictionary;
public class RuneFragmentInformationContent : VerticalDynamicContent
{
    protected DictionaryInfo.Stone _stone;

    public RuneFragmentInformationContent() : base ("EmptyControlWithBackgroundAndBorder", 768) { }

    // The size the content works out for itself in CreateControls.
    protected readonly Point Size = new Point();

    public override Point PreferableSize { get { return new Point(Size); } }

    protected override void CreateControls()
    {
        _stone = GetData<DictionaryInfo.Stone>("stone");

        AddTopSpacing();

        Size.X = GetWidth();

        var materialClassType = MaterialClassType.Simple;
        var text = string.Format(Language.Runes_Dialog.FromFragmentsYouCanCreateRune, _stone.Name);
        var description = IoCSetup.Resolve<RuneFragmentDescription>(text);
        // The text provider is placed in Data before the later child controls are resolved.
        Data.Set("textProvider", IoCSetup.Resolve<RuneFragmentTextProvider>());

        AddChild(new VBorderSpacingControl(25));
        AddChild(description);
        AddChild(new VBorderSpacingControl(20));
        AddChild(IoCSetup.Resolve<RuneInformationIcon>(_stone));
        AddChild(new VBorderSpacingControl(5));
        // The bonus rows pair the simple class with the legendary class of the same stone.
        AddChild(new JewleryInformationBonuses(_stone.Boosts[materialClassType], _stone.Boosts[MaterialClassType.Legendary]));
        AddChild(IoCSetup.Resolve<JewleryInformationButtons>());

        // Height grows with the number of simple-class boosts and with the description's own
        // height: 565 + 3 × 34 + 40 gives 707.
        Size.Y = GetHeight() + _stone.Boosts[materialClassType].Count * GetBonusHeight() + description.PreferableSize.Y;

        // The base build runs after all children have been added.
        base.CreateControls();
    }

    protected virtual int GetWidth()
    {
        return 570;
    }

    protected virtual int GetHeight()
    {
        return 565;
    }

    protected virtual int GetBonusHeight()
    {
        return 34;
    }

    protected virtual void AddTopSpacing()
    {
        AddChild(new VBorderSpacingControl(22));
    }


}
