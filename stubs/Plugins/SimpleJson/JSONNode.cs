// Stand-in for the SimpleJSON library (namespace SimpleJson): the JSON node tree the client reads and writes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SimpleJson
{
	/// <summary>
	/// A JSON value: an object (JSONClass), an array (JSONArray) or a scalar (JSONData). Reading a missing key
	/// gives a placeholder that compares equal to null and joins its parent once something is assigned to it.
	/// </summary>
	public abstract class JSONNode : IEnumerable
	{
		static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

		public virtual JSONNode this[int index]
		{
			get { return null; }
			set { }
		}

		public virtual JSONNode this[string key]
		{
			get { return null; }
			set { }
		}

		public virtual string Value
		{
			get { return ""; }
			set { }
		}

		public virtual int Count
		{
			get { return 0; }
		}

		public virtual void Add(string key, JSONNode item)
		{
		}

		public void Add(JSONNode item)
		{
			Add(null, item);
		}

		public virtual JSONNode Remove(string key)
		{
			return null;
		}

		public virtual JSONNode Remove(int index)
		{
			return null;
		}

		public virtual JSONNode Remove(JSONNode node)
		{
			return node;
		}

		public virtual bool ContainsKey(string key)
		{
			return false;
		}

		public virtual IEnumerable<string> Keys
		{
			get { yield break; }
		}

		public IEnumerable<string> GetKeys()
		{
			return Keys;
		}

		public virtual IEnumerable<JSONNode> Childs
		{
			get { yield break; }
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return Childs.GetEnumerator();
		}

		public int AsInt
		{
			get
			{
				int result;
				if (int.TryParse(Value, NumberStyles.Integer, Invariant, out result))
				{
					return result;
				}
				return (int)AsDouble;
			}
			set { SetLiteral(value.ToString(Invariant)); }
		}

		public uint AsUInt
		{
			get
			{
				uint result;
				if (uint.TryParse(Value, NumberStyles.Integer, Invariant, out result))
				{
					return result;
				}
				return (uint)AsDouble;
			}
			set { SetLiteral(value.ToString(Invariant)); }
		}

		public long AsLong
		{
			get
			{
				long result;
				if (long.TryParse(Value, NumberStyles.Integer, Invariant, out result))
				{
					return result;
				}
				return (long)AsDouble;
			}
			set { SetLiteral(value.ToString(Invariant)); }
		}

		public float AsFloat
		{
			get { return (float)AsDouble; }
			set { SetLiteral(value.ToString("R", Invariant)); }
		}

		public double AsDouble
		{
			get
			{
				double result;
				return double.TryParse(Value, NumberStyles.Float, Invariant, out result) ? result : 0.0;
			}
			set { SetLiteral(value.ToString("R", Invariant)); }
		}

		public bool AsBool
		{
			get
			{
				string value = Value;
				bool result;
				if (bool.TryParse(value, out result))
				{
					return result;
				}
				double number;
				// Text that is neither a boolean nor a number gives false, and "0" gives false
				// too, because 0.0 fails the test below; "1" and "2.5" give true. SimpleJSON
				// returns true for any non-empty text that does not parse as a boolean, so "0" and
				// "yes" are true there.
				return double.TryParse(value, NumberStyles.Float, Invariant, out number) && number != 0.0;
			}
			set { SetLiteral(value ? "true" : "false"); }
		}

		/// <summary>
		/// On a missing-key placeholder, AsArray and AsObject give null and the parent stays
		/// unchanged. SimpleJSON's lazy creator instead makes an empty array or object, adds it to
		/// the parent under the key and returns it.
		/// </summary>
		public JSONArray AsArray
		{
			get { return this as JSONArray; }
		}

		public JSONClass AsObject
		{
			get { return this as JSONClass; }
		}

		public override string ToString()
		{
			var builder = new StringBuilder();
			Write(builder, false);
			return builder.ToString();
		}

		/// <summary>JSON text with the keys of every object in ordinal order, so equal trees give equal text.</summary>
		public string ToSortedString()
		{
			var builder = new StringBuilder();
			Write(builder, true);
			return builder.ToString();
		}

		internal abstract void Write(StringBuilder builder, bool sorted);

		/// <summary>Stores a number or true/false, written bare.</summary>
		internal virtual void SetLiteral(string text)
		{
			Value = text;
		}

		internal static void WriteString(StringBuilder builder, string text)
		{
			builder.Append('"');
			foreach (char c in text ?? "")
			{
				switch (c)
				{
					case '"': builder.Append("\\\""); break;
					case '\\': builder.Append("\\\\"); break;
					case '\n': builder.Append("\\n"); break;
					case '\r': builder.Append("\\r"); break;
					case '\t': builder.Append("\\t"); break;
					case '\b': builder.Append("\\b"); break;
					case '\f': builder.Append("\\f"); break;
					default:
						if (c < ' ')
						{
							builder.Append("\\u").Append(((int)c).ToString("x4"));
						}
						else
						{
							builder.Append(c);
						}
						break;
				}
			}
			builder.Append('"');
		}

		public static implicit operator JSONNode(string value)
		{
			return value == null ? null : new JSONData(value);
		}

		public static implicit operator JSONNode(int value)
		{
			return new JSONData(value);
		}

		public static implicit operator JSONNode(long value)
		{
			return new JSONData(value);
		}

		public static implicit operator JSONNode(float value)
		{
			return new JSONData(value);
		}

		public static implicit operator JSONNode(double value)
		{
			return new JSONData(value);
		}

		public static implicit operator JSONNode(bool value)
		{
			return new JSONData(value);
		}

		public static implicit operator string(JSONNode node)
		{
			return node == null ? null : node.Value;
		}

		static bool IsNull(object node)
		{
			var data = node as JSONData;
			return ReferenceEquals(node, null) || node is JSONLazyCreator || (!ReferenceEquals(data, null) && data.IsNullLiteral);
		}

		/// <summary>A missing-key placeholder and a JSON null equal null; other nodes compare by reference.</summary>
		public static bool operator ==(JSONNode a, object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return this == obj;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	/// <summary>An array of nodes.</summary>
	public class JSONArray : JSONNode, IEnumerable<JSONNode>
	{
		readonly List<JSONNode> _list = new List<JSONNode>();

		public override JSONNode this[int index]
		{
			get
			{
				if (index < 0 || index >= _list.Count)
				{
					return new JSONLazyCreator(this);
				}
				return _list[index];
			}
			set
			{
				if (index < 0 || index >= _list.Count)
				{
					_list.Add(value);
				}
				else
				{
					_list[index] = value;
				}
			}
		}

		public override JSONNode this[string key]
		{
			get { return new JSONLazyCreator(this); }
			set { _list.Add(value); }
		}

		public override int Count
		{
			get { return _list.Count; }
		}

		public override void Add(string key, JSONNode item)
		{
			_list.Add(item);
		}

		public override JSONNode Remove(int index)
		{
			if (index < 0 || index >= _list.Count)
			{
				return null;
			}
			JSONNode node = _list[index];
			_list.RemoveAt(index);
			return node;
		}

		public override JSONNode Remove(JSONNode node)
		{
			_list.Remove(node);
			return node;
		}

		public override IEnumerable<JSONNode> Childs
		{
			get { return _list; }
		}

		public IEnumerator<JSONNode> GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		internal override void Write(StringBuilder builder, bool sorted)
		{
			builder.Append('[');
			for (int i = 0; i < _list.Count; i++)
			{
				if (i > 0)
				{
					builder.Append(',');
				}
				WriteChild(builder, _list[i], sorted);
			}
			builder.Append(']');
		}

		internal static void WriteChild(StringBuilder builder, JSONNode node, bool sorted)
		{
			if (ReferenceEquals(node, null))
			{
				builder.Append("null");
			}
			else
			{
				node.Write(builder, sorted);
			}
		}
	}

	/// <summary>An object: keys in the order they were added.</summary>
	public class JSONClass : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
	{
		readonly List<KeyValuePair<string, JSONNode>> _items = new List<KeyValuePair<string, JSONNode>>();

		int IndexOf(string key)
		{
			for (int i = 0; i < _items.Count; i++)
			{
				if (_items[i].Key == key)
				{
					return i;
				}
			}
			return -1;
		}

		public override JSONNode this[string key]
		{
			get
			{
				int index = IndexOf(key);
				return index < 0 ? new JSONLazyCreator(this, key) : _items[index].Value;
			}
			set { Add(key, value); }
		}

		public override JSONNode this[int index]
		{
			get
			{
				// An out-of-range index gives a placeholder that compares equal to null, and
				// assigning through it adds an entry with a fresh unique key. SimpleJSON's object
				// indexer returns plain null here and ignores an out-of-range assignment.
				if (index < 0 || index >= _items.Count)
				{
					return new JSONLazyCreator(this);
				}
				return _items[index].Value;
			}
			set
			{
				if (index < 0 || index >= _items.Count)
				{
					Add(null, value);
				}
				else
				{
					_items[index] = new KeyValuePair<string, JSONNode>(_items[index].Key, value);
				}
			}
		}

		public override int Count
		{
			get { return _items.Count; }
		}

		/// <summary>Sets the key, replacing its value if present; a null key gets a fresh unique name.</summary>
		public override void Add(string key, JSONNode item)
		{
			if (key == null)
			{
				key = Guid.NewGuid().ToString();
			}
			int index = IndexOf(key);
			if (index < 0)
			{
				_items.Add(new KeyValuePair<string, JSONNode>(key, item));
			}
			else
			{
				_items[index] = new KeyValuePair<string, JSONNode>(key, item);
			}
		}

		public override JSONNode Remove(string key)
		{
			int index = IndexOf(key);
			if (index < 0)
			{
				return null;
			}
			JSONNode node = _items[index].Value;
			_items.RemoveAt(index);
			return node;
		}

		public override JSONNode Remove(int index)
		{
			if (index < 0 || index >= _items.Count)
			{
				return null;
			}
			JSONNode node = _items[index].Value;
			_items.RemoveAt(index);
			return node;
		}

		public override JSONNode Remove(JSONNode node)
		{
			for (int i = 0; i < _items.Count; i++)
			{
				if (ReferenceEquals(_items[i].Value, node))
				{
					_items.RemoveAt(i);
					return node;
				}
			}
			return null;
		}

		public override bool ContainsKey(string key)
		{
			return IndexOf(key) >= 0;
		}

		public override IEnumerable<string> Keys
		{
			get { return _items.Select(item => item.Key).ToList(); }
		}

		public override IEnumerable<JSONNode> Childs
		{
			get { return _items.Select(item => item.Value).ToList(); }
		}

		public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
		{
			return _items.ToList().GetEnumerator();
		}

		internal override void Write(StringBuilder builder, bool sorted)
		{
			IEnumerable<KeyValuePair<string, JSONNode>> items = _items;
			if (sorted)
			{
				items = _items.OrderBy(item => item.Key, StringComparer.Ordinal);
			}
			builder.Append('{');
			bool first = true;
			foreach (KeyValuePair<string, JSONNode> item in items)
			{
				if (!first)
				{
					builder.Append(',');
				}
				first = false;
				WriteString(builder, item.Key);
				builder.Append(':');
				JSONArray.WriteChild(builder, item.Value, sorted);
			}
			builder.Append('}');
		}
	}

	/// <summary>A scalar: a string, a number, true or false kept as text, or a JSON null (which equals null).</summary>
	public class JSONData : JSONNode
	{
		string _value;
		bool _quoted;

		public JSONData(string value)
		{
			_value = value;
			_quoted = true;
		}

		public JSONData(int value)
		{
			AsInt = value;
		}

		public JSONData(long value)
		{
			AsLong = value;
		}

		public JSONData(float value)
		{
			AsFloat = value;
		}

		public JSONData(double value)
		{
			AsDouble = value;
		}

		public JSONData(bool value)
		{
			AsBool = value;
		}

		internal static JSONData Literal(string text)
		{
			var data = new JSONData(text);
			data.SetLiteral(text);
			return data;
		}

		internal bool IsNullLiteral
		{
			get { return !_quoted && _value == "null"; }
		}

		/// <summary>Setting the text directly makes it a string; the typed setters write a bare literal.</summary>
		public override string Value
		{
			get { return IsNullLiteral ? "" : _value; }
			set
			{
				_value = value;
				_quoted = true;
			}
		}

		internal override void SetLiteral(string text)
		{
			_value = text;
			_quoted = false;
		}

		internal override void Write(StringBuilder builder, bool sorted)
		{
			if (_quoted || _value == null)
			{
				WriteString(builder, _value);
			}
			else
			{
				builder.Append(_value);
			}
		}
	}

	/// <summary>
	/// What a missing key or index reads as: equal to null, empty value, zero numbers. Assigning a value, a
	/// typed value or a child turns it into a real node in its parent.
	/// </summary>
	internal class JSONLazyCreator : JSONNode
	{
		JSONNode _parent;
		readonly string _key;
		JSONNode _created;

		public JSONLazyCreator(JSONNode parent, string key = null)
		{
			_parent = parent;
			_key = key;
		}

		T Set<T>(T node) where T : JSONNode
		{
			if (ReferenceEquals(_created, null))
			{
				_created = node;
				if (!ReferenceEquals(_parent, null))
				{
					_parent.Add(_key, node);
					_parent = null;
				}
			}
			return (T)_created;
		}

		/// <summary>
		/// Reading Value, or any typed getter (AsInt, AsFloat, AsDouble and AsBool all read through
		/// Value), gives "" or zero and leaves the parent unchanged. SimpleJSON's lazy creator adds
		/// a node holding the default to its parent as soon as one of those typed getters is read.
		/// </summary>
		public override string Value
		{
			get { return ReferenceEquals(_created, null) ? "" : _created.Value; }
			set { Set(new JSONData("")).Value = value; }
		}

		internal override void SetLiteral(string text)
		{
			Set(new JSONData("")).SetLiteral(text);
		}

		public override JSONNode this[string key]
		{
			get { return ReferenceEquals(_created, null) ? new JSONLazyCreator(this, key) : _created[key]; }
			set { Set(new JSONClass())[key] = value; }
		}

		public override JSONNode this[int index]
		{
			get { return ReferenceEquals(_created, null) ? new JSONLazyCreator(this) : _created[index]; }
			set { Set(new JSONArray())[index] = value; }
		}

		public override void Add(string key, JSONNode item)
		{
			if (key == null)
			{
				Set(new JSONArray()).Add(item);
			}
			else
			{
				Set(new JSONClass()).Add(key, item);
			}
		}

		internal override void Write(StringBuilder builder, bool sorted)
		{
			if (ReferenceEquals(_created, null))
			{
				builder.Append("null");
			}
			else
			{
				_created.Write(builder, sorted);
			}
		}
	}
}
