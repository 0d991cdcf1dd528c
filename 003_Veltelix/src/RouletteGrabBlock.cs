/// <summary>
/// Roulette/GrabBlock control whose Click raises Clicked when anyone is subscribed.
/// </summary>
public class RouletteGrabBlock : DynamicControl
{
	public event EmptyHandler Clicked;

    public RouletteGrabBlock()
        : base("Roulette/GrabBlock")
    {
    }

    public void Click()
	{
		if (Clicked != null)
		{
			Clicked();
		}
	}
}
