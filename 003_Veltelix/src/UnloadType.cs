/// <summary>
/// How AssetsLoader lets go of an asset nothing refers to any more.
/// </summary>
public enum UnloadType
{
	Normal,
	NormalSkipUnload,
	Immediately
}
