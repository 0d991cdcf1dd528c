/*
 * Fills a report block for a resource transfer, showing either the receiving or the sending user
 * from the report's Resources, chosen by the constructor flag. CreateControls stops after base
 * setup when that user is null. Otherwise it adds the avatar, picks the caption by mail type, with
 * emperor gift mails getting their own captions, and shows the user's name, position and total
 * power.
 */
using System;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class ReportUserResourcesDetails : ReportMailBattlePartyBlock
{
    private readonly bool _receiver;

    public ReportUserResourcesDetails(bool receiver)
        : base(false, "UserResourcesDetails")
    {
        _receiver = receiver;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _user = _receiver ? Resources.Receiver : Resources.Sender;

        if (_user == null)
        {
            return;
        }

        AddAvatar();

        switch (Mail.Type)
        {
            case MailType.ReceiveUserResourcesFromEmperor:
            case MailType.SendUserResourcesFromEmperor:
                ActionText = _receiver ? Language.EmperorKingdom.GiftsFromRulerJotunheim_Caption_Got : Language.EmperorKingdom.GiftsFromRulerJotunheim_Caption_Send;
                break;

            default:
                ActionText = _receiver ? Language.ReportsMoreDetailed_Dialogs.ReceivedResources : Language.ReportsMoreDetailed_Dialogs.SentResources;
                break;
        }
        
        Nickname = DataHelper.GetUserName(_user);        
        Position = _user.Location.Point;

        PowerLabel = Language.Stronghold_Dialog.Power;
        Power = Helper.FormatNumberWithSeparator(_user.PowerTotal);
    }
}
