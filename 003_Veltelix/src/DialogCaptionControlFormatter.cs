/// <summary>
/// Returns caption text unchanged; DialogCaptionControl resolves it through IoCSetup, so subclasses
/// can reshape titles.
/// </summary>
public class DialogCaptionControlFormatter
{
    public virtual string FormatText(string text)
    {
        return text;
    }
}
