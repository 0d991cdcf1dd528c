/*
 * Uses the unit's icon from DataHelper.GetUnitIcon as the description image.
 */
using DictionaryInfo;

namespace Veltelix
{
	public class UnitDescriptionBlock : global::UnitDescriptionBlock
	{
		protected override void SetDescriptionImage(Unit unit)
		{
			SetImage(BuildingImageProperty, DataHelper.GetUnitIcon(unit), false);
		}
	}
}
