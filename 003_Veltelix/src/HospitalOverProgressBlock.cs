/// <summary>
/// The cover laid over the hospital lists while healing runs; its button hands the choice of what
/// to show back to the progress content (VisibilityHandler).
/// </summary>
public class HospitalOverProgressBlock : DynamicControl
{
	public HospitalOverProgressBlock()
		: base("BuildingsPanel/Hospital/HospitalOverProgressBlock")
	{
	}

	public event EmptyHandler VisibilityHandler;

	public void Click()
	{
		if (VisibilityHandler != null)
			VisibilityHandler();
	}
}
