/// <summary>
/// Provides the display text for a news window by reading entries from the shared Language.listId
/// table by key. The string properties look up their key on every read. Content, Date, Image and
/// Title each build a JSON array on first read by passing a comma-separated pair of keys to
/// Language.AddRange. They then cache that array in a private field.
/// </summary>
public class XNews
{

	public string BackToTop
	{
		get
		{
			return (string)Language.listId["id8232"];
		}
	}

	public string BreakingNews
	{
		get
		{
			return (string)Language.listId["id8225"];
		}
	}

	public SimpleJson.JSONArray Content
	{
		get
		{
			// A non-null field means the array was already built, so later reads return that same
			// instance without calling AddRange again.
			if (this._Content != null)
			{
				return this._Content;
			}
			this._Content = new SimpleJson.JSONArray();
			Language.AddRange(this._Content, "id3413,id3414");
			return this._Content;
		}
	}

	public SimpleJson.JSONArray Date
	{
		get
		{
			if (this._Date != null)
			{
				return this._Date;
			}
			this._Date = new SimpleJson.JSONArray();
			Language.AddRange(this._Date, "id3411,id3412");
			return this._Date;
		}
	}

	public SimpleJson.JSONArray Image
	{
		get
		{
			if (this._Image != null)
			{
				return this._Image;
			}
			this._Image = new SimpleJson.JSONArray();
			Language.AddRange(this._Image, "id3299,id3410");
			return this._Image;
		}
	}

	public string LatestNews
	{
		get
		{
			return (string)Language.listId["id3415"];
		}
	}

	public string NoNews
	{
		get
		{
			return (string)Language.listId["id8374"];
		}
	}

	public string PreviousNews
	{
		get
		{
			return (string)Language.listId["id3416"];
		}
	}

	public string ReadAll
	{
		get
		{
			return (string)Language.listId["id8236"];
		}
	}

	public string ShowNextNews
	{
		get
		{
			return (string)Language.listId["id8235"];
		}
	}

	public SimpleJson.JSONArray Title
	{
		get
		{
			if (this._Title != null)
			{
				return this._Title;
			}
			this._Title = new SimpleJson.JSONArray();
			Language.AddRange(this._Title, "id3297,id3298");
			return this._Title;
		}
	}

	public string Win_Name
	{
		get
		{
			return (string)Language.listId["id3296"];
		}
	}

	/// <summary>
	/// Each field stays null until its matching property is first read.
	/// </summary>
	private SimpleJson.JSONArray _Content;

	private SimpleJson.JSONArray _Date;

	private SimpleJson.JSONArray _Image;

	private SimpleJson.JSONArray _Title;
}
