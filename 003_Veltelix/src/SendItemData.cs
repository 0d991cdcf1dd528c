/*
 * Describes something to send, either a player resource or an inventory item, and reports how much
 * of it the user holds by reading DataHelper on each access.
 */
using System;
using Braredex.Vikings.Server.API.Dictionary;
using Data;

public enum SendItemType
{
	Undefined,
	Resource,
	AllianceResource,
	Item
}
public struct SendItemData
{
	public SendItemType Type;

	public ResourceType ResourceType;

	public AllianceResourceType AllianceResourceType;

	public int ItemId;

	public SendItemData(ResourceType resourceType)
	{
		Type = SendItemType.Resource;
		ResourceType = resourceType;
		AllianceResourceType = default(AllianceResourceType);
		ItemId = 0;
	}

	public SendItemData(int itemId)
	{
		Type = SendItemType.Item;
		ResourceType = default(ResourceType);
		AllianceResourceType = default(AllianceResourceType);
		ItemId = itemId;
	}

	/// <summary>
	/// This is recomputed on every read and is not cached. AllianceResource and Undefined fall to
	/// the default case and give 0.
	/// </summary>
	public long Count
	{
		get
		{
			switch (Type)
			{
			case SendItemType.Resource:
				return  DataHelper.GetResourceCount(ResourceType, 0);
			case SendItemType.Item:
			{
				ItemData userItem = DataHelper.GetUserItem(ItemId);
				// An item the user lacks counts as 0.
				return (userItem != null) ? userItem.Count : 0L;
			}
			default:
				return 0L;
			}
		}
	}
}
