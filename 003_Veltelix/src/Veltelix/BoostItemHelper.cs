/*
 * Formats an item count as the localized "player has" label, a space, and the number with
 * separators.
 */
namespace Veltelix
{
	public class BoostItemHelper : IBoostItemHelper
	{
		public string GetItemCount(long itemCount)
		{
			return Language.BuildingInfo.PlayerHas + " " + Helper.FormatNumberWithSeparator(itemCount);
		}
	}
}
