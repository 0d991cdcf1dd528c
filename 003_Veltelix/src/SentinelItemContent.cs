/*
 * Fixed 742 by 188 spacing cell that keeps one location's data and builds or tears down its
 * SentinelItem on demand. Remove uses the item, so Create must run first, and UpdateLocationData
 * only stores the data without refreshing an existing item.
 */
using Data;

public class SentinelItemContent : SpacingControl
{
    public SentinelItem SentinelItem;

    public SentinelItemContent(LocationData data) : base(742, 188)
    {
        LocationData = data;
    }

    public LocationData LocationData { get; protected set; }

    public void Create()
    {
        SentinelItem = IoCSetup.Resolve<SentinelItem>(LocationData);

        AddChild(SentinelItem);
        Update();
    }

    public void Remove()
    {
        RemoveChild(SentinelItem);
        SentinelItem.Clean();
        SentinelItem = null;
    }

    public void UpdateLocationData(LocationData data)
    {
        LocationData = data;
    }
}
