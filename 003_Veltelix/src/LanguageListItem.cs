/// <summary>
/// A language tile of the settings language list: the same tile as the alliance language select.
/// </summary>
public class LanguageListItem : AllianceLanguageSelectItem
{
    public LanguageListItem(string languageName, bool isActive = false)
        : base(languageName, isActive)
    {
    }
}
