namespace Braredex.Vikings.Server.API.Capture
{
	/// <summary>
	/// Capture mark of a chat message, read from its "ct" field; zero (an absent field) marks nothing.
	/// </summary>
	public enum CaptureType
	{
		None = 0,
		emperor
	}
}
