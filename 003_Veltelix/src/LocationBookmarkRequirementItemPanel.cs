/// <summary>
/// The item shop for the item that more map bookmarks need; opened with the same data as the
/// other requirement item shops.
/// </summary>
public class LocationBookmarkRequirementItemPanel : RequirementItemPanel
{
}
