/// <summary>
/// A loaded asset with the count of its users and the time it may be freed.
/// </summary>
public class AssetRef<T>
{
	public AssetRef(string path, int version)
	{
		Path = path;
		Version = version;
	}

	public string Path { get; private set; }

	public int Version { get; private set; }

	public T Asset;

	public int Counter;

	public float UnloadTimout;
}
