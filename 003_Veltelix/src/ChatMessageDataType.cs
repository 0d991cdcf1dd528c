/// <summary>
/// What a chat message carries besides its text.
/// </summary>
public enum ChatMessageDataType
{
	None = 0,
	ReportMailShared = 1,
}
