/// <summary>
/// Search model for the alliance status filter: Id is the AllianceStatusType value it stands for.
/// </summary>
public class StatusSearchModel : SearchModel
{
    public StatusSearchModel(string title, int id)
        : base(title, id)
    {
    }
}
