/*
 * Copies the server's item updates into User.Items and raises them again as ItemsChanged, with the
 * ids of the items touched.
 */
using System.Collections.Generic;
using Data;

/// <summary>
/// Keeps the items the player holds.
/// </summary>
public class ItemManager : BaseManager
{
	public ItemManager()
	{
		CoreBase.Server.Item.ItemsChanged += ItemsChangedHandler;
	}

	public event Parameter2Handler<UpdateTypes, List<int>> ItemsChanged;

	void ItemsChangedHandler(UpdateTypes type, ItemEventData data)
	{
		// A refresh empties the items first, so the list received replaces them wholly.
		if (type == UpdateTypes.Refresh)
			User.Items.Clear();

		var list = new List<int>();
		foreach (var item in data.List)
		{
			switch (type)
			{
				case UpdateTypes.Remove:
					User.Items.Remove(item.Id);
					break;
				// An update merges into the item already held, which stays in place; an unknown id
				// is added.
				case UpdateTypes.Update:
					if (User.Items.ContainsKey(item.Id))
						User.Items[item.Id].Update(item);
					else
						User.Items[item.Id] = item;
					break;
				default:
					User.Items[item.Id] = item;
					break;
			}
			list.Add(item.Id);
		}

		if (ItemsChanged != null)
			ItemsChanged(type, list);
	}
}
