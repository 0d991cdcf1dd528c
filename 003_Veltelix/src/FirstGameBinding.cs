/// <summary>
/// Binds a FirstGameWidget component and adds no members of its own.
/// </summary>
public class FirstGameBinding : ComponentBinding<FirstGameWidget>
{

}
