/// <summary>
/// The heading of the resurrection tab.
/// </summary>
public class HospitalResurrectionTitleBlock : MessageBlock
{
	public HospitalResurrectionTitleBlock()
		: base(Language.Lazaret_Dialog.RidText, "BuildingsPanel/Hospital/HospitalResurrectionTitleBlock")
	{
	}
}
