/// <summary>
/// Concrete input component whose behavior is inherited entirely from UIInputBase.
/// </summary>
public class UIInput : UIInputBase
{
}
