using System;

namespace Braredex.Vikings.Server.API.Dictionary
{
	/// <summary>
	/// For table Task.Class.
	/// </summary>
	[Serializable]
	public enum TaskClass
	{
		/// <summary>
		/// Undefined.
		/// </summary>
		Undefined = 0,
		/// <summary>
		/// Simple.
		/// </summary>
		Simple = 1,
		/// <summary>
		/// Alliance.
		/// </summary>
		Alliance = 2,
		/// <summary>
		/// Vip.
		/// </summary>
		Vip = 3
	}
}
