/// <summary>
/// The line shown in the hospital and garrison tabs while their lists are empty.
/// </summary>
public class HospitalMessageBlock : MessageBlock
{
	public HospitalMessageBlock(string text)
		: base(text, "Blocks/HospitalMessageBlock")
	{
	}
}
