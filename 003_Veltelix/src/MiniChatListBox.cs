using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rooms of the mini chat, one widget a room, kept in room order; selecting one raises
/// ItemSelected with its index. It moves nothing by itself, so it is always idle.
/// </summary>
public class MiniChatListBox : MonoBehaviour
{
	private readonly List<KeyValuePair<int, UIWidget>> _items = new List<KeyValuePair<int, UIWidget>>();

	public event ParameterHandler<int> ItemSelected;

	public bool IsIdle
	{
		get { return true; }
	}

	public int SelectedIndex { get; private set; }

	/// <summary>
	/// Adds the widget under this list, before the first item of a higher index.
	/// </summary>
	public void AddItem(UIWidget widget, int index)
	{
		int position = _items.FindIndex(item => item.Key > index);
		if (position < 0)
			position = _items.Count;
		_items.Insert(position, new KeyValuePair<int, UIWidget>(index, widget));
		widget.transform.parent = transform;
	}

	public void RemoveItem(UIWidget widget)
	{
		_items.RemoveAll(item => item.Value == widget);
	}

	public void SelectItem(int index)
	{
		SelectedIndex = index;
		if (ItemSelected != null)
			ItemSelected(index);
	}
}
