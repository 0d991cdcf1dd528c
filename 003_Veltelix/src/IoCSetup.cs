using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Hands out the game's own version of a shared class. Each class of namespace Veltelix that derives
/// from the global class of the same name (Veltelix.X : global::X) is registered for X, and each one
/// that implements a global interface of its own is registered for that interface; any other type
/// stands for itself.
/// </summary>
public static class IoCSetup
{
	const string OverrideNamespace = "Veltelix";

	static readonly Dictionary<Type, Type> _types = new Dictionary<Type, Type>();

	static IoCSetup()
	{
		foreach (Type type in typeof(IoCSetup).Assembly.GetTypes())
		{
			if (type.Namespace != OverrideNamespace || !type.IsClass || type.IsAbstract || type.IsNested)
				continue;
			Type baseType = type.BaseType;
			if (baseType != null && baseType.Namespace == null && baseType.Name == type.Name)
				_types[baseType] = type;
			foreach (Type contract in type.GetInterfaces())
			{
				if (contract.Namespace == null && (baseType == null || !contract.IsAssignableFrom(baseType)))
					_types[contract] = type;
			}
		}
	}

	public static Type ResolveType<T>()
	{
		Type type;
		return _types.TryGetValue(typeof(T), out type) ? type : typeof(T);
	}

	public static T Resolve<T>(params object[] args)
	{
		Type type = ResolveType<T>();
		if (args == null)
			args = new object[0];
		ConstructorInfo[] constructors = type.GetConstructors();
		// A constructor taking exactly the given values goes before one that fills in defaults.
		for (int pass = 0; pass < 2; pass++)
		{
			foreach (ConstructorInfo constructor in constructors)
			{
				ParameterInfo[] parameters = constructor.GetParameters();
				if ((parameters.Length == args.Length) != (pass == 0))
					continue;
				object[] values = Bind(parameters, args);
				if (values != null)
					return (T)constructor.Invoke(values);
			}
		}
		throw new MissingMethodException(type.FullName, ".ctor (" + args.Length + " arguments)");
	}

	/// <summary>
	/// The constructor's arguments for the given values, the optional parameters left out taking their
	/// defaults, or null when the values do not fit.
	/// </summary>
	static object[] Bind(ParameterInfo[] parameters, object[] args)
	{
		if (args.Length > parameters.Length)
			return null;
		var values = new object[parameters.Length];
		for (int i = 0; i < parameters.Length; i++)
		{
			Type parameterType = parameters[i].ParameterType;
			if (i >= args.Length)
			{
				if (!parameters[i].IsOptional)
					return null;
				values[i] = parameters[i].DefaultValue;
			}
			else if (args[i] == null)
			{
				if (parameterType.IsValueType && Nullable.GetUnderlyingType(parameterType) == null)
					return null;
			}
			else if (parameterType.IsInstanceOfType(args[i]))
			{
				values[i] = args[i];
			}
			else if (parameterType.IsPrimitive && args[i] is IConvertible && args[i].GetType().IsPrimitive)
			{
				values[i] = Convert.ChangeType(args[i], parameterType);
			}
			else
			{
				return null;
			}
		}
		return values;
	}
}
