namespace Braredex.Vikings.Server.API.Counselor
{
	/// <summary>
	/// State of the active counselor, read from the "s" field of the counselor state event.
	/// </summary>
	public enum CounselorStateType
	{
		Free,
		Counciling,
		Wounded,
		Enabled
	}
}
