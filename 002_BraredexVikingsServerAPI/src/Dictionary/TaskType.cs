using System;

namespace Braredex.Vikings.Server.API.Dictionary
{
	/// <summary>
	/// For Task.Type.
	/// </summary>
	[Serializable]
	public enum TaskType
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
		/// Usual.
		/// </summary>
		Usual = 2,
		/// <summary>
		/// Unusual.
		/// </summary>
		Unusual = 3,
		/// <summary>
		/// Rare.
		/// </summary>
		Rare = 4,
		/// <summary>
		/// Epic.
		/// </summary>
		Epic = 5,
		/// <summary>
		/// Legendary.
		/// </summary>
		Legendary = 6
	}
}
