namespace Data
{
	/// <summary>
	/// The player resources are sent to, taken from an alliance member.
	/// </summary>
	public class ResourceRecipientData
	{
		public ResourceRecipientData(AllianceMemberData member)
		{
			User = member.User;
		}

		public UserData User { get; private set; }
	}
}
