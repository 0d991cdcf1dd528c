using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

/// <summary>
/// Builds objects by type: a registered type is built as the type registered for it, any other
/// as itself, and an interface nothing is registered for as nothing (null). The constructor is chosen by the values given; optional parameters left out take
/// their defaults.
/// </summary>
public class SimpleIoC
{
	public static readonly SimpleIoC Container = IoCSetup.CreateContainer();

	readonly Dictionary<Type, Type> _types = new Dictionary<Type, Type>();

	internal void Register(Type contract, Type implementation)
	{
		_types[contract] = implementation;
	}

	public Type ResolveType(Type contract)
	{
		Type type;
		return _types.TryGetValue(contract, out type) ? type : contract;
	}

	public object CreateInstance(Type contract, params object[] args)
	{
		Type type = ResolveType(contract);
		if (type.IsInterface)
			return null;
		if (args == null)
			args = new object[0];
		// The constructors the class declares, its protected ones too.
		ConstructorInfo[] constructors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		// A constructor taking exactly the given values goes before one that fills in defaults.
		for (int pass = 0; pass < 2; pass++)
		{
			foreach (ConstructorInfo constructor in constructors)
			{
				ParameterInfo[] parameters = constructor.GetParameters();
				if ((parameters.Length == args.Length) != (pass == 0))
					continue;
				object[] values = Bind(parameters, args);
				if (values == null)
					continue;
				try
				{
					return constructor.Invoke(values);
				}
				catch (TargetInvocationException e)
				{
					// The constructor's own exception goes to the caller, as with a direct new.
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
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
