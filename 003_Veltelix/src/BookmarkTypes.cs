/// <summary>
/// Colour category ids; TYPE_ALL (0) stands for no colour restriction.
/// </summary>
public class BookmarkTypes
{
	public const int TYPE_ALL = 0;

	public const int TYPE_RED = 1;

	public const int TYPE_GREEN = 2;

	public const int TYPE_PURPLE = 3;

	public const int TYPE_ORANGE = 4;

	public const int TYPE_BROWN = 5;
}
