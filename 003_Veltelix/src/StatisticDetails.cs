/// <summary>
/// A detail view the castle statistics open from a tab (one resource, the convoys, the troops); it
/// stands in place of the tabs, under the caption GetCaption gives.
/// </summary>
public abstract class StatisticDetails<THelper> : TownStatisticTab<THelper> where THelper : CityStatisticHelper
{
	public abstract string GetCaption();
}
