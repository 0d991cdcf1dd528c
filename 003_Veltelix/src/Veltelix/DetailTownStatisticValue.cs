/*
 * Picks the prefab for a town statistic row: a given name wins. Otherwise, rows without a detail
 * use "EmptyDetailTownStatisticValue" and rows with one use "DetailTownStatisticValue".
 */
namespace Veltelix {
public class DetailTownStatisticValue : global::DetailTownStatisticValue
{
    public DetailTownStatisticValue(int index, string caption, string value, string detail = null, string prfabName = null)
        : base(index, caption, value, detail, prfabName != null ? prfabName : (detail == null ? "EmptyDetailTownStatisticValue" : "DetailTownStatisticValue"))
    {
    }
}
}
