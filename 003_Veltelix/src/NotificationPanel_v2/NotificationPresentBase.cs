/*
 * Base for pooled notification present widgets, holding the NGUI color tags for text and counts,
 * no-op setters for presents and armor, and ClearView, which the pool calls on Drop.
 */
namespace NotificationPanel_v2
{
  public abstract class NotificationPresentBase : DynamicControl
  {
    protected readonly string TextColor = "[FFF3B0]";
    protected readonly string CountColor = "[FFBD30]";

    public NotificationPresentBase(string prefabName)
      : base(prefabName)
    {
    }

    public virtual void SetArmor(Data.ArmorData armor)
    {
    }

    public virtual void SetPresent(Data.PresentData present)
    {
    }

    public abstract void ClearView();
  }
}
