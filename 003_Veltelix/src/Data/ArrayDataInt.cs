/*
 * Reads a JSON array into a list of ints via AsInt; a default struct has no list, so List creates
 * one on demand and Count reports zero.
 */
using System.Collections.Generic;
using SimpleJson;

namespace Data
{
	public struct ArrayDataInt
	{
		private List<int> _list;
        
		public ArrayDataInt(JSONNode data)
		{
			_list = new List<int>();
			var array = data.AsArray;
			if (array == null) return;
			for (int i = 0; i < array.Count; i++)
			{
				_list.Add(array[i].AsInt);
			}
		}

		public List<int> List
		{
			get { return _list ?? (_list = new List<int>()); }
		}

		public int this[int index]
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
