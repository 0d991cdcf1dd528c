// Stand-in for the EZData data-binding core (NData): collections of contexts with a selection and change events.
using System;
using System.Collections.Generic;

namespace EZData
{
	public delegate void ItemInsertDelegate(int position, Context item);

	public delegate void ItemRemoveDelegate(int position);

	public delegate void ItemsClearDelegate();

	public delegate void ItemsReorderDelegate();

	public delegate void SelectionChangeDelegate();

	/// <summary>A list of contexts seen untyped, as the item bindings see it.</summary>
	public abstract class Collection
	{
		public event ItemInsertDelegate OnItemInsert;
		public event ItemRemoveDelegate OnItemRemove;
		public event ItemsClearDelegate OnItemsClear;
		public event ItemsReorderDelegate OnItemsReorder;
		public event SelectionChangeDelegate OnSelectionChange;

		public abstract int ItemsCount { get; }

		public abstract Context GetBaseItem(int index);

		protected void RaiseInsert(int position, Context item)
		{
			if (OnItemInsert != null)
			{
				OnItemInsert(position, item);
			}
		}

		protected void RaiseRemove(int position)
		{
			if (OnItemRemove != null)
			{
				OnItemRemove(position);
			}
		}

		protected void RaiseClear()
		{
			if (OnItemsClear != null)
			{
				OnItemsClear();
			}
		}

		protected void RaiseReorder()
		{
			if (OnItemsReorder != null)
			{
				OnItemsReorder();
			}
		}

		protected void RaiseSelectionChange()
		{
			if (OnSelectionChange != null)
			{
				OnSelectionChange();
			}
		}
	}

	public class Collection<T> : Collection, IEnumerable<T> where T : Context
	{
		readonly List<T> _items = new List<T>();
		readonly bool _autoSelect;
		int _selectedIndex = -1;

		/// <summary>With autoSelect the first item added becomes the selected one.</summary>
		public Collection(bool autoSelect)
		{
			_autoSelect = autoSelect;
		}

		public override int ItemsCount
		{
			get { return _items.Count; }
		}

		public int Count
		{
			get { return _items.Count; }
		}

		public IList<T> Items
		{
			get { return _items.AsReadOnly(); }
		}

		public override Context GetBaseItem(int index)
		{
			return GetItem(index);
		}

		public T GetItem(int index)
		{
			return index >= 0 && index < _items.Count ? _items[index] : null;
		}

		public int SelectedIndex
		{
			get { return _selectedIndex; }
		}

		public T SelectedItem
		{
			get { return GetItem(_selectedIndex); }
		}

		public void SelectItem(int index)
		{
			if (index < -1 || index >= _items.Count)
			{
				index = -1;
			}
			if (index == _selectedIndex)
			{
				return;
			}
			_selectedIndex = index;
			RaiseSelectionChange();
		}

		public void Add(T item)
		{
			Insert(_items.Count, item);
		}

		public void Insert(int position, T item)
		{
			_items.Insert(position, item);
			if (_selectedIndex >= position)
			{
				_selectedIndex++;
			}
			RaiseInsert(position, item);
			if (_autoSelect && _selectedIndex < 0)
			{
				SelectItem(position);
			}
		}

		public void Remove(T item)
		{
			int position = _items.IndexOf(item);
			if (position >= 0)
			{
				RemoveAt(position);
			}
		}

		public void RemoveAt(int position)
		{
			_items.RemoveAt(position);
			RaiseRemove(position);
			if (position == _selectedIndex)
			{
				_selectedIndex = -1;
				if (_autoSelect && _items.Count > 0)
				{
					SelectItem(Math.Min(position, _items.Count - 1));
				}
				else
				{
					RaiseSelectionChange();
				}
			}
			else if (position < _selectedIndex)
			{
				_selectedIndex--;
			}
		}

		public void Clear()
		{
			_items.Clear();
			RaiseClear();
			if (_selectedIndex >= 0)
			{
				_selectedIndex = -1;
				RaiseSelectionChange();
			}
		}

		/// <summary>Sorts the items in place and raises OnItemsReorder; the selected item stays selected.</summary>
		public void Sort(Comparison<T> comparison)
		{
			T selected = SelectedItem;
			_items.Sort(comparison);
			_selectedIndex = selected == null ? -1 : _items.IndexOf(selected);
			RaiseReorder();
		}

		public IEnumerator<T> GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
