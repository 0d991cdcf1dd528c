using System;
using System.Collections.Generic;

/// <summary>
/// A pool of reusable objects (map labels, hints, location decorations). Pop hands out a pooled
/// object or a new one; Push takes it back while the pool holds fewer than its size, and destroys
/// it otherwise.
/// </summary>
public class PoolHelper<T>
{
	readonly Stack<T> _items = new Stack<T>();
	readonly Action<T> _onPush;
	readonly Action<T> _onPop;
	readonly Func<T> _create;
	readonly Action<T> _destroy;
	readonly int _size;

	public PoolHelper(Action<T> onPush, Action<T> onPop, Func<T> create, Action<T> destroy, int size)
	{
		_onPush = onPush;
		_onPop = onPop;
		_create = create;
		_destroy = destroy;
		_size = size;
	}

	public T Pop()
	{
		T item = _items.Count > 0 ? _items.Pop() : _create();
		if (item != null && _onPop != null)
			_onPop(item);
		return item;
	}

	public void Push(T item)
	{
		if (item == null)
			return;
		if (_items.Count >= _size)
		{
			if (_destroy != null)
				_destroy(item);
			return;
		}
		if (_onPush != null)
			_onPush(item);
		_items.Push(item);
	}

	public void PushAndNull(ref T item)
	{
		Push(item);
		item = default(T);
	}

	/// <summary>
	/// Fills the pool with new objects up to count.
	/// </summary>
	public void Prepare(int count)
	{
		while (_items.Count < count && _items.Count < _size)
		{
			T item = _create();
			if (item == null)
				return;
			Push(item);
		}
	}

	public void Clear()
	{
		while (_items.Count > 0)
		{
			T item = _items.Pop();
			if (_destroy != null)
				_destroy(item);
		}
	}
}
