using System.Collections;
using System.Collections.Generic;
using SimpleJson;

namespace Data
{
	/// <summary>
	/// A list of ids the player marked as favourite, kept in the settings JSON array it wraps, so
	/// saving the settings saves it.
	/// </summary>
	public class FavoritesData : BaseData, IEnumerable<int>
	{
		public event UpdateHandler<int> Changed;

		public FavoritesData(JSONNode data) : base(data) { }

		public bool Contains(int id)
		{
			return IndexOf(id) >= 0;
		}

		/// <summary>
		/// Adds the id, or removes it when it is there, and raises Changed with Add or Remove.
		/// Returns whether the list changed.
		/// </summary>
		public bool Toggle(int id)
		{
			int index = IndexOf(id);
			UpdateTypes type;
			if (index >= 0) {
				_data.Remove(index);
				type = UpdateTypes.Remove;
			} else {
				_data.Add(id);
				type = UpdateTypes.Add;
			}

			if (Changed != null) {
				Changed(type, id);
			}
			return true;
		}

		public IEnumerator<int> GetEnumerator()
		{
			for (int i = 0; i < _data.Count; i++) {
				yield return _data[i].AsInt;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		private int IndexOf(int id)
		{
			for (int i = 0; i < _data.Count; i++) {
				if (_data[i].AsInt == id) {
					return i;
				}
			}
			return -1;
		}
	}
}
