/*
 * Panel for transferring the throne; it sets a caption only for the Jotunheim kingdom location,
 * then adds the transfer content.
 */
using System;
using Braredex.Vikings.Server.API.Dictionary;

public class TransferThronePanel : CaptionPanel
{
    public TransferThronePanel()
    {

    }

    protected override void CreateControls()
    {
        base.CreateControls();
        var type = Data.WorldLocation.Data.Type;
        switch (type)
        {
            case LocationType.JotunheimKingdom:
                Caption = Language.EmperorKingdom.TransferThroneJotunheim;
                break;
        }

        AddChild(IoCSetup.Resolve<TransferThroneContent>());
    }
}
