// Stands in for the Unity engine: the Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy).
// There is no device: objects are made and disposed, calls do nothing and return the type's default value
// (a blank AndroidJavaObject where one is asked for), so the code around them runs.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject (string className, params object[] args) { }

		public void Dispose () { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) : base (className) { }
	}

	public class AndroidJavaProxy
	{
		public readonly string javaInterface;

		public AndroidJavaProxy (string javaInterface) { this.javaInterface = javaInterface; }
	}
}
