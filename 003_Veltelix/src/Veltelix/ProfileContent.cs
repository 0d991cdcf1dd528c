/*
 * Profile tab content on the "EmptyControlWithBackground" prefab. FillPanel places the
 * IoC-resolved profile container between a 12-unit and a 30-unit bottom spacer, then calls Update.
 */
namespace Veltelix {
public class ProfileContent : global::ProfileContent
{
    public ProfileContent()
        : base("EmptyControlWithBackground")
    {
        
    }

    protected override void FillPanel(Data.UserStatistic stats)
    {
        AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12));
        AddChild<ProfileContainer>(IoCSetup.Resolve<ProfileContainer>(stats));
        AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(30));
        Update();
    }
}
}
