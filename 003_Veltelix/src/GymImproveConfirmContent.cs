/*
 * Second step of the improvement flow. It sends the request only when Data carries a non-zero
 * "unitImproveId" and an obtain type other than None. Either way it then closes two panels: this
 * confirmation and the alert beneath it.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class GymImproveConfirmContent : DynamicControl
{
    public GymImproveConfirmContent()
        : base("Gym/Dialog/GymImproveConfirmContent")
    {
        
    }
    
    public void YesClick()
    {
        int unitImproveId = Data.Get<int>("unitImproveId");
        ObtainType obtainType = Data.Get<ObtainType>("obtainType");

        if (obtainType != ObtainType.None && unitImproveId != 0)
        {
            CoreBase.Server.UnitsImprove.Improve(unitImproveId, obtainType);
        }

        CancelClick();
    }

    public void CancelClick()
    {
        PanelManager.Back();
        PanelManager.Back();
    }
}
