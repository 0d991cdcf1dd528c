/*
 * First step of a troop improvement. It shows a question naming the troop type from Data
 * "unitType", which indexes the localized troop-type list. Yes opens GymImproveConfirmDialog with
 * the same Data and leaves this panel on the stack; Cancel goes back one panel.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class GymImproveAlertContent : DynamicControl
{
    public GymImproveAlertContent()
        : base("Gym/Dialog/GymImproveAlertContent")
    {
        
    }
    
    public Property<string> SureTextProperty
    {
        get { return _privateSureTextProperty; }
    }

    private readonly Property<string> _privateSureTextProperty = new Property<string>();

    public string SureText
    {
        get { return SureTextProperty.GetValue(); }
        set { SureTextProperty.SetValue(value); }
    }
    
    public void YesClick()
    {
        PanelManager.Instance.OpenPanel(typeof(GymImproveConfirmDialog), Data);
    }

    public void CancelClick()
    {
        PanelManager.Back();
    }
    
    protected override void CreateControls()
    {
        base.CreateControls();

        UnitType unitType = Data.Get<UnitType>("unitType");
        
        // The enum value is cast to an int index, so it must fall within the TroopType list.
        SureText = string.Format(Language.Message.YouSureWantUpTypeTroops, Language.ValkyriesCitadel_Dialog.TroopType[(int)unitType].Value);
    }
}
