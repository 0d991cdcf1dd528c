// Stands in for the Unity engine: the Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy).
// There is no device: objects are made and disposed, calls do nothing and return the type's default value
// (a blank AndroidJavaObject where one is asked for), so the code around them runs. The Google services helper
// tells the listener it is handed that the services are available, as the device's Java side would.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject (string className, params object[] args)
		{
			foreach (var listener in args)
				if (listener is AndroidJavaProxy proxy && proxy.javaInterface.EndsWith ("GoogleServicesHelper$AvailabilityListener"))
					proxy.Invoke ("AvailabilityHandler", new object[] { true });
		}

		public void Call (string methodName, params object[] args) { }
		public ReturnType Call<ReturnType> (string methodName, params object[] args) { return Blank<ReturnType> (); }
		public void CallStatic (string methodName, params object[] args) { }
		public ReturnType CallStatic<ReturnType> (string methodName, params object[] args) { return Blank<ReturnType> (); }
		public FieldType GetStatic<FieldType> (string fieldName) { return Blank<FieldType> (); }

		public void Dispose () { }

		static T Blank<T> ()
		{
			if (typeof (T) == typeof (AndroidJavaClass))
				return (T)(object)new AndroidJavaClass (string.Empty);
			if (typeof (T) == typeof (AndroidJavaObject))
				return (T)(object)new AndroidJavaObject (string.Empty);
			return default (T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) : base (className) { }
	}

	public class AndroidJavaProxy
	{
		public readonly string javaInterface;

		public AndroidJavaProxy (string javaInterface) { this.javaInterface = javaInterface; }

		// A call from the Java side: the C# method of the interface method's name.
		public virtual object Invoke (string methodName, object[] args)
		{
			return GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke (this, args);
		}
	}
}
