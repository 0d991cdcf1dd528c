/// <summary>
/// Event data carrying one integer price change, set once at construction.
/// </summary>
public class HospitalUnitUpdatedEventArgs : System.EventArgs
{
    public HospitalUnitUpdatedEventArgs(int priceDelta)
    {
        PriceDelta = priceDelta;
    }

    public int PriceDelta { get; private set; }
}
