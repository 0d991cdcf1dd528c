
/*
 * Switches the combine buttons to one-button mode.
 */
namespace Veltelix
{
    public class JewleryCombineButtons : global::JewleryCombineButtons
    {
		protected override void SetButtonMode()
        {
		    OneButtonMode = true;
		}
    }
}
