/// <summary>
/// Search model for the alliance language filter: Key is the language code, null for all languages.
/// </summary>
public class LanguageSearchModel : SearchModel
{
    public LanguageSearchModel(string key, string title, int id)
        : base(title, id)
    {
        Key = key;
    }

    public string Key { get; private set; }
}
