
/// <summary>
/// Loads the fixed no-active-counselor prefab and adds no behaviour.
/// </summary>
public class NoActiveCounselorListControl : DynamicControl
{
    public NoActiveCounselorListControl() : base("BuildingsPanel/Council/NoActiveCounselorListControl") { }
}
