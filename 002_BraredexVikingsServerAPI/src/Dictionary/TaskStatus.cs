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
		// The client's name of the running task (the server's Active).
		Finished = Active
	}
}
