// Stand-in for the EZData data-binding core (NData): contexts whose binding paths resolve by reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace EZData
{
	/// <summary>What a binding asks of its data source.</summary>
	public interface IContext
	{
		Property FindProperty(string path, IBindingPathTarget target);

		Collection FindCollection(string path, IBindingPathTarget target);

		Delegate FindCommand(string path, IBindingPathTarget target);

		Context FindContext(string path, IBindingPathTarget target);
	}

	/// <summary>
	/// A data source for bindings. A path is a dotted list of names ("Caption", "Slider.SelectedCount",
	/// "Items"). Each name N is looked up on the context's public members the way the client declares them:
	/// a member N + "Property" (a Property), a member N (a Property, Collection, Context, VariableContext or
	/// command holder), a member N + "EzVariableContext" (a nested context that may be swapped), or a public
	/// method N (a command). Every name but the last must lead to a nested context.
	/// </summary>
	public class Context : IContext
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public;
		const BindingFlags Declared = Members | BindingFlags.DeclaredOnly;

		public Property FindProperty(string path, IBindingPathTarget target)
		{
			return Resolve(path) as Property;
		}

		public Collection FindCollection(string path, IBindingPathTarget target)
		{
			return Resolve(path) as Collection;
		}

		public Delegate FindCommand(string path, IBindingPathTarget target)
		{
			return Resolve(path) as Delegate;
		}

		public Context FindContext(string path, IBindingPathTarget target)
		{
			return Resolve(path) as Context;
		}

		/// <summary>
		/// The Property, Collection, Context or command (a Delegate) at the path, or null when the path leads
		/// nowhere. A command with parameters is a delegate taking them (call it with DynamicInvoke).
		/// </summary>
		public object Resolve(string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				return this;
			}
			string[] names = path.Split('.');
			Context context = this;
			for (int i = 0; i < names.Length - 1; i++)
			{
				context = AsContext(context.ResolveName(names[i]));
				if (context == null)
				{
					return null;
				}
			}
			return context.ResolveName(names[names.Length - 1]);
		}

		/// <summary>The swappable slot (VariableContext) behind the last name of the path, if it is one.</summary>
		internal VariableContext FindVariable(string path)
		{
			int dot = path.LastIndexOf('.');
			Context context = dot < 0 ? this : AsContext(Resolve(path.Substring(0, dot)));
			if (context == null)
			{
				return null;
			}
			string name = path.Substring(dot + 1);
			Type type = context.GetType();
			return (context.GetMemberValue(type, name) as VariableContext) ?? (context.GetMemberValue(type, name + "EzVariableContext") as VariableContext);
		}

		/// <summary>The context's own properties by binding name (the member name without "Property").</summary>
		public IDictionary<string, Property> GetProperties()
		{
			var result = new SortedDictionary<string, Property>(StringComparer.Ordinal);
			var types = new Stack<Type>();
			for (Type t = GetType(); t != null; t = t.BaseType)
			{
				types.Push(t);
			}
			// From the base class down, so a member a subclass hides gives way to the subclass's.
			foreach (Type t in types)
			{
				foreach (MemberInfo member in t.GetMembers(Declared))
				{
					var property = GetMemberValue(member) as Property;
					if (property == null)
					{
						continue;
					}
					string name = member.Name.EndsWith("Property", StringComparison.Ordinal) && member.Name != "Property"
						? member.Name.Substring(0, member.Name.Length - "Property".Length)
						: member.Name;
					result[name] = property;
				}
			}
			return result;
		}

		static Context AsContext(object value)
		{
			var variable = value as VariableContext;
			if (variable != null)
			{
				return variable.GetContext();
			}
			var property = value as Property;
			if (property != null)
			{
				return property.GetOjectValue() as Context;
			}
			return value as Context;
		}

		object ResolveName(string name)
		{
			Type type = GetType();
			object value = GetMemberValue(type, name + "Property") as Property;
			if (value != null)
			{
				return value;
			}
			value = GetMemberValue(type, name);
			if (value is Property || value is Collection || value is Context || value is VariableContext)
			{
				return value;
			}
			if (value is IBindingPathTarget)
			{
				// A holder of one fixed command (the client's CommandContext): its GetValue() gives the command.
				MethodInfo getValue = value.GetType().GetMethod("GetValue", Type.EmptyTypes);
				return getValue == null ? null : getValue.Invoke(value, null);
			}
			value = GetMemberValue(type, name + "EzVariableContext");
			if (value is VariableContext)
			{
				return value;
			}
			MethodInfo method = type.GetMethods(Members)
				.Where(m => m.Name == name && !m.IsSpecialName && !m.ContainsGenericParameters)
				.OrderBy(m => m.GetParameters().Length)
				.FirstOrDefault();
			return method == null ? null : CreateCommand(method);
		}

		/// <summary>The value of the public property or field of that name, the most derived one first.</summary>
		object GetMemberValue(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				PropertyInfo property = t.GetProperty(name, Declared);
				if (property != null && property.GetIndexParameters().Length == 0)
				{
					return property.GetValue(this, null);
				}
				FieldInfo field = t.GetField(name, Declared);
				if (field != null)
				{
					return field.GetValue(this);
				}
			}
			return null;
		}

		object GetMemberValue(MemberInfo member)
		{
			var property = member as PropertyInfo;
			if (property != null)
			{
				return property.GetIndexParameters().Length == 0 && typeof(Property).IsAssignableFrom(property.PropertyType)
					? property.GetValue(this, null)
					: null;
			}
			var field = member as FieldInfo;
			return field != null && typeof(Property).IsAssignableFrom(field.FieldType) ? field.GetValue(this) : null;
		}

		Delegate CreateCommand(MethodInfo method)
		{
			Type[] parameters = method.GetParameters().Select(p => p.ParameterType).ToArray();
			if (parameters.Length == 0 && method.ReturnType == typeof(void))
			{
				return Delegate.CreateDelegate(typeof(Command), this, method);
			}
			Type delegateType = method.ReturnType == typeof(void)
				? Expression.GetActionType(parameters)
				: Expression.GetFuncType(parameters.Concat(new[] { method.ReturnType }).ToArray());
			return Delegate.CreateDelegate(delegateType, this, method);
		}
	}

	/// <summary>A slot holding a nested context that may be swapped; bindings below it follow the new one.</summary>
	public abstract class VariableContext
	{
		public event NotifyPropertyChanged OnChange;

		public abstract Context GetContext();

		protected void RaiseChange()
		{
			if (OnChange != null)
			{
				OnChange();
			}
		}
	}

	public class VariableContext<T> : VariableContext where T : class
	{
		T _value;

		public VariableContext(T value)
		{
			_value = value;
		}

		public T Value
		{
			get { return _value; }
			set
			{
				if (ReferenceEquals(_value, value))
				{
					return;
				}
				_value = value;
				RaiseChange();
			}
		}

		public override Context GetContext()
		{
			return _value as Context;
		}
	}
}
