/// <summary>
/// News entry holding an id, title, content, day and image URL; only the field constructor sets
/// them, and Title alone can be changed afterwards.
/// </summary>
public class NewsItemData
{
	public NewsItemData(int id, string title, string content, string day, string imageURL)
	{
		Id = id;
		Title = title;
		Content = content;
		ImageURL = imageURL;
		Day = day;
	}
	public NewsItemData(SimpleJson.JSONNode data)
	{}
	public string Title { get; set; }
	public string Content { get; private set; }
	public int Id { get; private set; }
	public string Day { get; private set; }
	public string ImageURL { get; private set; }
}
