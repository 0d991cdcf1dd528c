using System;

/// <summary>
/// Hands out the game's own version of a shared class. Each class of namespace Veltelix that derives
/// from the global class of the same name (Veltelix.X : global::X) is registered for X, and each one
/// that implements a global interface of its own is registered for that interface; any other type
/// stands for itself.
/// </summary>
public static class IoCSetup
{
	const string OverrideNamespace = "Veltelix";

	public static Type ResolveType<T>()
	{
		return SimpleIoC.Container.ResolveType(typeof(T));
	}

	public static T Resolve<T>(params object[] args)
	{
		return (T)SimpleIoC.Container.CreateInstance(typeof(T), args);
	}

	/// <summary>
	/// The container with every override of the assembly registered.
	/// </summary>
	internal static SimpleIoC CreateContainer()
	{
		var container = new SimpleIoC();
		foreach (Type type in typeof(IoCSetup).Assembly.GetTypes())
		{
			if (type.Namespace != OverrideNamespace || !type.IsClass || type.IsAbstract || type.IsNested)
				continue;
			Type baseType = type.BaseType;
			if (baseType != null && baseType.Namespace == null && baseType.Name == type.Name)
				container.Register(baseType, type);
			foreach (Type contract in type.GetInterfaces())
			{
				if (contract.Namespace == null && (baseType == null || !contract.IsAssignableFrom(baseType)))
					container.Register(contract, type);
			}
		}
		return container;
	}
}
