/*
 * Panel for a unit read from panel data; its caption is the unit name for the given fraction.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class UnitPanel : CaptionPanel
{
    public UnitId unitId;

    public UnitPanel()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        unitId = Data.Get<UnitId>("unitId");
        // A zero unit id leaves the panel without caption or content.
        if (unitId == 0)
        {
            return;
        }

        int fraction = Data.Get<int>("fraction");
        Caption = DataHelper.GetUnitName(unitId, fraction);
        AddChild(IoCSetup.Resolve<CommonUnitContent>());
    }
}
