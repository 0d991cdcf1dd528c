using System;

namespace Braredex.Vikings.Server.API.Dictionary
{
	/// <summary>
	/// For table Task.Status.
	/// </summary>
	[Serializable]
	public enum TaskStatus
	{
        /// <summary>
        /// Undefined
        /// </summary>
        Undefined = 0,
		/// <summary>
		/// Inactive.
		/// </summary>
		Inactive = 1,
		/// <summary>
		/// Active.
		/// </summary>
		Active = 2,
		/// <summary>
		/// Completed.
		/// </summary>
		Completed = 3,
		/// <summary>
		/// Closed.
		/// </summary>
		Closed = 4,
		// Names the client uses that the list lacked; added after the existing values.
		Finished = 5
	}
}
