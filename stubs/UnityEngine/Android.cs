// Stands in for the Unity engine: the Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy).
// There is no device: objects are made and disposed, calls do nothing and return the type's default value
// (a blank AndroidJavaObject where one is asked for), so the code around them runs.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject (string className, params object[] args) { }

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
		public AndroidJavaProxy (string javaInterface) { }
	}
}
