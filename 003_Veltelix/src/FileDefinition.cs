using SimpleJson;

/// <summary>
/// One entry of the CDN file list (files.json): its url, its size in bytes and whether it must be
/// loaded before the game starts.
/// </summary>
public class FileDefinition
{
	public FileDefinition(JSONNode json)
	{
		Url = json["file"];
		Size = json["size"].AsInt;
		Required = json["required"].AsBool;
	}

	public string Url { get; private set; }

	public int Size { get; private set; }

	public bool Required { get; private set; }
}
