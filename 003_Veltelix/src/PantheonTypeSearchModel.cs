using Braredex.Vikings.Server.API.Pantheon;

/// <summary>
/// Search model for pantheon filter.
/// </summary>
public class PantheonTypeSearchModel : SearchModel
{
    /// <summary>
    /// id is the option's position in the enum list, passed through to the base search model.
    /// </summary>
    public PantheonTypeSearchModel(PantheonType key, string title, int id)
        : base(title, id)
    {
        Key = key;
    }

    public PantheonType Key { get; private set; }
}
