/*
 * Gives the base content height for each jewelry information state, from 520 up to 643 for
 * combining fragments.
 */
namespace Veltelix
{
public class JewelryInformationContent : global::JewelryInformationContent
{
    protected override int GetBaseHeight(JewelryInformationDialog.JewelryInformationState state)
    {
        switch (state)
        {
		case JewelryInformationDialog.JewelryInformationState.Information:
			return 520;
		case JewelryInformationDialog.JewelryInformationState.Combination:
			return 560;
		case JewelryInformationDialog.JewelryInformationState.Insert:
			return 520;
		case JewelryInformationDialog.JewelryInformationState.Extract:
			return 520;
	    case JewelryInformationDialog.JewelryInformationState.InsertError:
			return 526;
		case JewelryInformationDialog.JewelryInformationState.CombineFragments:
			return 643;
        default:
            // Any other state gets a base height of 0.
            return 0;
        }
    }
}
}
