/*
 * The confirmation shown before the move. It presents a message naming the teleport item, the
 * cooldown length, an alert during certain kingdom battle phases, a closing question, and footer
 * buttons that cancel or perform the move. The item comes from Data under "item". All parts are
 * added into one background in a fixed order, with virtual spacing methods between them.
 */
using EZData;
using Braredex.Vikings.Server.API;

public class WorldCityElderTeleportConfirmDialog : CompactDialog
{
    private DialogCaptionControl _caption;
    protected DynamicControl _bg;

    public WorldCityElderTeleportConfirmDialog() : base(null)
    {
    }

    protected virtual string ItemColor
    {
        get
        {
            return "[ffe49c]";
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Relies on the item that the teleport block stored in Data before opening this dialog.
        DictionaryInfo.Item item = Data.Get<DictionaryInfo.Item>("item");
        _caption = new DialogCaptionControl(Language.Message.Attention, null, 570);
        AddCompactControl(AddChild<DialogCaptionControl>(_caption, -1));
        _bg = AddChild<ElderTeleportDialogBackground>(IoCSetup.Resolve<ElderTeleportDialogBackground>(new object[]
        {

        }), -1);
        AddTopSpacing();
        AddCompactControl(_bg.AddChild<ElderTeleportConfirmMessage>(IoCSetup.Resolve<ElderTeleportConfirmMessage>(new object[]
        {
            string.Format(Language.TeleportToOldKingdoms_Dialog.YouAreGoingMoveIntoThisKingdom, ItemColor + Language.Items.Name[item.Id].Value + "[-]")
        }), -1));
        AddBeforeTimerSpacing();
        AddCompactControl(_bg.AddChild<ElderTeleportConfirmTimer>(IoCSetup.Resolve<ElderTeleportConfirmTimer>(new object[]
        {

        }), -1));
        AddAfterTimerSpacing();
        // The alert, when present, sits between the timer and the closing question, and brings its
        // own spacing after it.
        AddKvKAlertMessage();
        AddCompactControl(_bg.AddChild<ElderTeleportConfirmMessage>(IoCSetup.Resolve<ElderTeleportConfirmMessage>(new object[]
        {
            ItemColor + Language.TeleportToOldKingdoms_Dialog.YouAreGoingMoveIntoThisKingdom_Question + "[-]"
        }), -1));
        AddBeforeFooterSpacing();
        AddCompactControl(_bg.AddChild<ElderTeleportConfirmFooter>(IoCSetup.Resolve<ElderTeleportConfirmFooter>(new object[]
        {
            
        }), -1));
        AddBottomSpacing();
    }

    protected virtual void AddTopSpacing()
    {
        AddCompactControl(_bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(60), -1));
    }

    protected virtual void AddBeforeTimerSpacing()
    {
        AddCompactControl(_bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(20), -1));
    }

    protected virtual void AddAfterTimerSpacing()
    {
        AddCompactControl(_bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(20), -1));
    }

    /// <summary>
    /// Called only from AddKvKAlertMessage, so this gap appears only when the alert is shown.
    /// </summary>
    protected virtual void AddBetweenMessageSpacing()
    {
        AddCompactControl(_bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(40), -1));
    }

    protected virtual void AddBeforeFooterSpacing()
    {
        AddCompactControl(_bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(40), -1));
    }

    protected virtual void AddBottomSpacing()
    {
        AddCompactControl(_bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(40), -1));
    }

    protected virtual void AddKvKAlertMessage()
    {
        // Without kingdom battle data, no alert and no extra spacing are added.
        CompetitionData kingdomBattleCompetition = CoreBase.Game.CompetitionsManager.KingdomBattleCompetition;
        if (kingdomBattleCompetition == null)
        {
            return;
        }
        // The alert appears only in the registration or annihilation status. For the revenge type,
        // the battle text is swapped for the revenge text. For example, revenge during
        // registration shows the revenge wording inside the alert template.
        if (kingdomBattleCompetition.CompetitionStatus == Braredex.Vikings.Server.API.Dictionary.CompetitionStatus.REGISTRATION || kingdomBattleCompetition.CompetitionStatus == Braredex.Vikings.Server.API.Dictionary.CompetitionStatus.ANNIHILATION)
        {
            string text = Language.KingdomsWar.KingdomsBattle_Plashka;
            if (kingdomBattleCompetition.CompetitionsType == Braredex.Vikings.Server.API.Dictionary.CompetitionsType.KINGDOM_BATTLE_REVENGE)
            {
                text = Language.KingdomsWar.KingdomsBattle_Revenge;
            }
            AddCompactControl(_bg.AddChild<ElderTeleportConfirmAlert>(IoCSetup.Resolve<ElderTeleportConfirmAlert>(new object[]
            {
                string.Format(Language.TeleportToOldKingdoms_Dialog.YouAreGoingMoveIntoThisKingdom_Text, text)
            }), -1));
            AddBetweenMessageSpacing();
        }
    }
}
