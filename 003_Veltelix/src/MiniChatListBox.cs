using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rooms of the mini chat, one widget a room, kept in room order; selecting one raises
/// ItemSelected with its index. It is busy while the player holds it to swipe, and letting go
/// ends the swipe on the selected room.
/// </summary>
public class MiniChatListBox : MonoBehaviour
{
	private readonly List<KeyValuePair<int, UIWidget>> _items = new List<KeyValuePair<int, UIWidget>>();

	public event ParameterHandler<int> ItemSelected;

	private bool _pressed;

	public bool IsIdle
	{
		get { return !_pressed; }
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

	/// <summary>
	/// NGUI's press on the list: held, the player swipes the rooms; released, the room is chosen.
	/// </summary>
	private void OnPress(bool pressed)
	{
		_pressed = pressed;
		if (!pressed)
			SelectItem(SelectedIndex);
	}

	/// <summary>
	/// The widget at that index, null outside the list.
	/// </summary>
	public UIWidget GetItem(int index)
	{
		return index >= 0 && index < _items.Count ? _items[index].Value : null;
	}

	public int IndexOf(UIWidget widget)
	{
		return _items.FindIndex(item => item.Value == widget);
	}

	public void SelectItem(int index)
	{
		SelectedIndex = index;
		if (ItemSelected != null)
			ItemSelected(index);
	}
}
