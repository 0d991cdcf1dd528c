// Stand-in for NData's NGUI bindings: components that bind a widget to a path of the nearest data context.
using System;
using System.Collections.Generic;
using System.Globalization;
using EZData;
using UnityEngine;

/// <summary>Holds the context that the bindings on this object and below read from.</summary>
public class NguiDataContext : MonoBehaviour
{
	Context _context;

	public Context Context
	{
		get { return _context; }
	}

	/// <summary>Sets the context and rebinds every started binding below to it.</summary>
	public void SetContext(Context context)
	{
		_context = context;
		foreach (NguiBaseBinding binding in GetComponentsInChildren<NguiBaseBinding>(true))
		{
			binding.Rebind();
		}
	}
}

/// <summary>The context of one item of a bound collection.</summary>
public class NguiItemDataContext : NguiDataContext
{
}

/// <summary>Makes the object of one item of a bound collection.</summary>
public class NguiListItemTemplate : MonoBehaviour
{
	public GameObject Template;

	/// <summary>A copy of Template (an empty object without one) under the parent, bound to the item.</summary>
	public GameObject Instantiate(Context item, int position, Transform parent)
	{
		GameObject instance = NGUITools.AddChild(parent != null ? parent.gameObject : null, Template);
		instance.name = (position + 1).ToString();
		instance.AddComponent<NguiItemDataContext>().SetContext(item);
		return instance;
	}
}

/// <summary>Base of every binding: binds on Start, unbinds on destroy, finds its context up the hierarchy.</summary>
public class NguiBaseBinding : MonoBehaviour, IBindingPathTarget
{
	bool _started;
	bool _bound;

	public virtual IList<string> ReferencedPaths
	{
		get { return new string[0]; }
	}

	public virtual void Awake()
	{
	}

	public virtual void Start()
	{
		_started = true;
		Rebind();
	}

	protected virtual void OnDestroy()
	{
		if (_bound)
		{
			_bound = false;
			Unbind();
		}
	}

	/// <summary>Drops the old binding and binds again to the current context (once started).</summary>
	public void Rebind()
	{
		if (!_started)
		{
			return;
		}
		if (_bound)
		{
			Unbind();
		}
		_bound = true;
		Bind();
		OnChange();
	}

	protected virtual void Bind()
	{
	}

	protected virtual void Unbind()
	{
	}

	protected virtual void OnChange()
	{
	}

	/// <summary>The context of the nearest data context holder at or above this object.</summary>
	public IContext GetContext(string path)
	{
		NguiDataContext holder = GetComponentInParent<NguiDataContext>();
		return holder != null ? holder.Context : null;
	}

	/// <summary>Finds the property at the path when its value is a T.</summary>
	public bool TryFindProperty<T>(IContext context, string path, out Property property)
	{
		property = context == null ? null : context.FindProperty(path, this);
		if (property != null && typeof(T).IsAssignableFrom(property.ValueType))
		{
			return true;
		}
		property = null;
		return false;
	}
}

/// <summary>A binding to one path; binds again when a swappable context on the path changes.</summary>
public class NguiBinding : NguiBaseBinding
{
	public string Path;

	readonly List<VariableContext> _variables = new List<VariableContext>();

	public override IList<string> ReferencedPaths
	{
		get { return new[] { Path }; }
	}

	protected override void Bind()
	{
		base.Bind();
		var context = GetContext(Path) as Context;
		if (context == null || string.IsNullOrEmpty(Path))
		{
			return;
		}
		string[] names = Path.Split('.');
		for (int i = 1; i < names.Length; i++)
		{
			VariableContext variable = context.FindVariable(string.Join(".", names, 0, i));
			if (variable != null)
			{
				variable.OnChange += Rebind;
				_variables.Add(variable);
			}
		}
	}

	protected override void Unbind()
	{
		base.Unbind();
		foreach (VariableContext variable in _variables)
		{
			variable.OnChange -= Rebind;
		}
		_variables.Clear();
	}

	protected Property FillTextProperty(string path)
	{
		IContext context = GetContext(path);
		return context == null ? null : context.FindProperty(path, this);
	}

	protected string GetTextValue(Property property)
	{
		object value = property == null ? null : property.GetOjectValue();
		return value == null ? null : value.ToString();
	}
}

/// <summary>Shows the bound value as text on the label or input field of this object.</summary>
public class NguiTextBinding : NguiBinding
{
	Property _property;

	protected override void Bind()
	{
		base.Bind();
		_property = FillTextProperty(Path);
		if (_property != null)
		{
			_property.OnChange += OnChange;
		}
	}

	protected override void Unbind()
	{
		base.Unbind();
		if (_property != null)
		{
			_property.OnChange -= OnChange;
			_property = null;
		}
	}

	protected override void OnChange()
	{
		base.OnChange();
		if (_property != null)
		{
			object value = _property.GetOjectValue();
			ApplyNewValue(value == null ? "" : value.ToString());
		}
	}

	protected virtual void ApplyNewValue(string newValue)
	{
		var input = GetComponent<UIInputBase>();
		if (input != null)
		{
			input.value = newValue;
			return;
		}
		var label = GetComponent<UILabelBase>();
		if (label != null)
		{
			label.text = newValue;
		}
	}
}

/// <summary>Hands a bound bool to ApplyNewValue.</summary>
public class NguiBooleanBinding : NguiBinding
{
	Property _property;

	protected override void Bind()
	{
		base.Bind();
		TryFindProperty<bool>(GetContext(Path), Path, out _property);
		if (_property != null)
		{
			_property.OnChange += OnChange;
		}
	}

	protected override void Unbind()
	{
		base.Unbind();
		if (_property != null)
		{
			_property.OnChange -= OnChange;
			_property = null;
		}
	}

	protected override void OnChange()
	{
		base.OnChange();
		if (_property != null)
		{
			ApplyNewValue((bool)_property.GetOjectValue());
		}
	}

	protected virtual void ApplyNewValue(bool newValue)
	{
	}
}

/// <summary>Invokes the bound command when the object is clicked.</summary>
public class NguiCommandBinding : NguiBinding
{
	protected Delegate _command;

	protected override void Bind()
	{
		base.Bind();
		IContext context = GetContext(Path);
		_command = context == null ? null : context.FindCommand(Path, this);
	}

	protected override void Unbind()
	{
		base.Unbind();
		_command = null;
	}

	void OnClick()
	{
		if (_command != null && _command.Method.GetParameters().Length == 0)
		{
			_command.DynamicInvoke();
		}
	}
}

/// <summary>Keeps one child object per item of the bound collection, made by the NguiListItemTemplate.</summary>
public class NguiItemsSourceBinding : NguiBinding
{
	protected Collection _collection;
	readonly List<GameObject> _items = new List<GameObject>();

	protected override void Bind()
	{
		base.Bind();
		IContext context = GetContext(Path);
		_collection = context == null ? null : context.FindCollection(Path, this);
		if (_collection == null)
		{
			return;
		}
		_collection.OnItemInsert += OnItemInsert;
		_collection.OnItemRemove += OnItemRemove;
		_collection.OnItemsClear += OnItemsClear;
		_collection.OnItemsReorder += OnItemsReorderChange;
		for (int i = 0; i < _collection.ItemsCount; i++)
		{
			OnItemInsert(i, _collection.GetBaseItem(i));
		}
	}

	protected override void Unbind()
	{
		base.Unbind();
		if (_collection == null)
		{
			return;
		}
		_collection.OnItemInsert -= OnItemInsert;
		_collection.OnItemRemove -= OnItemRemove;
		_collection.OnItemsClear -= OnItemsClear;
		_collection.OnItemsReorder -= OnItemsReorderChange;
		_collection = null;
		OnItemsClear();
	}

	protected virtual void OnItemInsert(int position, Context item)
	{
		var template = GetComponent<NguiListItemTemplate>();
		if (template != null)
		{
			_items.Insert(position, template.Instantiate(item, position, transform));
		}
	}

	protected virtual void OnItemRemove(int position)
	{
		if (position < _items.Count)
		{
			Destroy(_items[position]);
			_items.RemoveAt(position);
		}
	}

	protected virtual void OnItemsClear()
	{
		foreach (GameObject item in _items)
		{
			Destroy(item);
		}
		_items.Clear();
	}

	protected virtual void OnItemsReorderChange()
	{
		OnItemsClear();
		for (int i = 0; _collection != null && i < _collection.ItemsCount; i++)
		{
			OnItemInsert(i, _collection.GetBaseItem(i));
		}
	}
}

/// <summary>Colour helpers of the colour binding.</summary>
public class NguiColorBinding : NguiBinding
{
	/// <summary>Parses "RRGGBB" or "RRGGBBAA" (a leading '#' allowed); false leaves white.</summary>
	public static bool HexToColor(string hex, out Color color)
	{
		color = Color.white;
		if (string.IsNullOrEmpty(hex))
		{
			return false;
		}
		hex = hex.TrimStart('#');
		uint value;
		if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
		{
			return false;
		}
		if (hex.Length == 6)
		{
			value = (value << 8) | 0xFF;
		}
		color = new Color((value >> 24 & 0xFF) / 255f, (value >> 16 & 0xFF) / 255f, (value >> 8 & 0xFF) / 255f, (value & 0xFF) / 255f);
		return true;
	}
}

/// <summary>Lookups of components by an interface they implement.</summary>
public static class NguiUtils
{
	public static T GetComponentInParentsAs<T>(GameObject go) where T : class
	{
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
		{
			foreach (MonoBehaviour component in t.GetComponents<MonoBehaviour>())
			{
				var found = component as T;
				if (found != null)
				{
					return found;
				}
			}
		}
		return null;
	}

	public static T[] GetComponentsInChildrenAs<T>(GameObject go) where T : class
	{
		var result = new List<T>();
		if (go != null)
		{
			foreach (MonoBehaviour component in go.GetComponentsInChildren<MonoBehaviour>(true))
			{
				var found = component as T;
				if (found != null)
				{
					result.Add(found);
				}
			}
		}
		return result.ToArray();
	}

	/// <summary>Shows or hides every widget of the object and its children.</summary>
	public static void SetVisible(GameObject go, bool visible)
	{
		if (go == null)
		{
			return;
		}
		foreach (UIWidget widget in go.GetComponentsInChildren<UIWidget>(true))
		{
			widget.enabled = visible;
		}
	}
}
