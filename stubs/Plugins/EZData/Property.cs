// Stand-in for the EZData data-binding core (NData): properties that hold a value and raise a change event.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace EZData
{
	public delegate void NotifyPropertyChanged();

	/// <summary>A command a binding invokes (a button click).</summary>
	public delegate void Command();

	/// <summary>Marks what a binding path may end at besides properties, collections and contexts.</summary>
	public interface IBindingPathTarget
	{
	}

	/// <summary>Excludes a context member from the data its bindings depend on.</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Method)]
	public class OmitDataDependentAttribute : Attribute
	{
	}

	/// <summary>A bindable value of any type, seen untyped.</summary>
	public abstract class Property
	{
		public event NotifyPropertyChanged OnChange;

		public abstract Type ValueType { get; }

		public abstract object GetOjectValue();

		/// <summary>Sets the value from an object or its text form (as an input field binding does).</summary>
		public abstract void SetObjectValue(object value);

		protected void RaiseChange()
		{
			if (OnChange != null)
			{
				OnChange();
			}
		}
	}

	public class Property<T> : Property
	{
		T _value;

		public Property()
		{
		}

		public Property(T value)
		{
			_value = value;
		}

		/// <summary>The owner context and name are not needed here: paths resolve by reflection.</summary>
		public Property(Context owner, string name)
		{
		}

		public override Type ValueType
		{
			get { return typeof(T); }
		}

		public T GetValue()
		{
			return _value;
		}

		/// <summary>Stores the value and raises OnChange when IsValueDifferent says it changed.</summary>
		public void SetValue(T value)
		{
			if (!IsValueDifferent(value))
			{
				return;
			}
			_value = value;
			RaiseChange();
		}

		protected virtual bool IsValueDifferent(T value)
		{
			return !EqualityComparer<T>.Default.Equals(_value, value);
		}

		public override object GetOjectValue()
		{
			return _value;
		}

		public override void SetObjectValue(object value)
		{
			if (value == null || value is T)
			{
				SetValue((T)value);
				return;
			}
			Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
			string text = value as string;
			if (text != null && type.IsEnum)
			{
				SetValue((T)Enum.Parse(type, text, true));
			}
			else if (text != null && type != typeof(string))
			{
				SetValue((T)TypeDescriptor.GetConverter(type).ConvertFromString(null, CultureInfo.InvariantCulture, text));
			}
			else
			{
				SetValue((T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
			}
		}
	}
}
