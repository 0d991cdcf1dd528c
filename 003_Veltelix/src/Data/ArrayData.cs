/*
 * Wraps a JSON array as a list of BaseData-derived items built by reflection, passing a receive
 * time to TimerData subclasses; a non-array node gives an empty list.
 */
using System;
using System.Collections.Generic;
using SimpleJson;

namespace Data
{
	public struct ArrayData<T> where T : BaseData
	{
		private List<T> _list;
        
		public ArrayData(JSONNode data) : this(data, DateTime.Now)
		{
		}

		public ArrayData(JSONNode data, DateTime receiveTime)
		{
			_list = new List<T>();
			var array = data.AsArray;
			if (array == null) return;
			for (int i = 0; i < array.Count; i++)
			{
				var item = array[i];
				T add;
				// IsSubclassOf is false for TimerData itself, so only strict subclasses get the
				// (node, receiveTime) constructor.
				if (typeof(T).IsSubclassOf(typeof(TimerData)))
				{
					add = (T)Activator.CreateInstance(typeof(T), item, receiveTime);
				}
				else
				{
					add = (T)Activator.CreateInstance(typeof(T), item);
				}
				_list.Add(add);
			}
		}

		public List<T> List
		{
			get { return _list ?? (_list = new List<T>()); }
		}

		public T this[int index]
		{
			get { return _list[index]; }
			set { _list[index] = value; }
		}

		public int Count
		{
			get { return _list == null ? 0 : _list.Count; }
		}
	}
}
