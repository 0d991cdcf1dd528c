/*
 * A centered horizontal row of notification items that hands its present children back to the
 * shared pool, both on demand and when the row is cleaned.
 */
namespace NotificationPanel_v2
{
  public class NotificationItemsRow : HorizontalCenterLayout
  {
    private NotificationItemPool _itemPool;

    public NotificationItemsRow(NotificationItemPool itemPool)
      : base(HorizontalAnchor.Center, "LayoutControl")
    {
      this._itemPool = itemPool;
    }

    public void PoolChildren()
    {
      // Runs backwards because Drop removes each child from this row; children that are not
      // presents, such as the "..." text, stay.
      for (int index = this.ChildCount - 1; index >= 0; --index)
      {
        NotificationPresentBase child = this.GetChild(index) as NotificationPresentBase;
        if (child != null)
          this._itemPool.Drop(child);
      }
    }

    public override void Clean()
    {
      this.PoolChildren();
      base.Clean();
    }
  }
}
