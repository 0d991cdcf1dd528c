
/// <summary>
/// Base for filter options: a display title and a numeric id, both set only by the constructor.
/// </summary>
public class SearchModel
{
    public SearchModel(string title, int id)
    {
        Title = title;
        Id = id;
    }

    public string Title { get; private set; }
    public int Id { get; private set; }
}
