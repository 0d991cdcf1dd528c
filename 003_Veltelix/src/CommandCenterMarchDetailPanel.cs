/*
 * Shows the details of the one march stored in Data under "march", inside a caption panel.
 * Subclasses build the background, which receives a CommandCenterMarchDetails for that march, and
 * the bottom border. This class adds a hidden fighting overlay. On each QueueChanged event it
 * swaps the background for the overlay while the march fights a monster or reinforces a castle
 * during a raid or battle. It also sets the caption to Garrisons or Marches according to the march
 * direction.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Data;

public abstract class CommandCenterMarchDetailPanel : CaptionPanel
{
    private DynamicControl _fighting;
    protected DynamicControl _background;

    private string _monsterFightingText;
    private TextWithOrnament _fightingTextControl;

    /// <summary>
    /// Implementations must assign _background, because CreateControls adds the details control to
    /// it immediately afterwards.
    /// </summary>
    protected abstract void CreateBackgrond();
	protected abstract void AddBottomBorder();

    protected CommandCenterMarchDetailPanel() { }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.MarchManager.QueueChanged -= QueueChangedHandler;
    }

    protected override void CreateControls()
	{        
		base.CreateControls();

        //backgrond
        CreateBackgrond();
        _background.AddChild<CommandCenterMarchDetails>(IoCSetup.Resolve<CommandCenterMarchDetails>(Data.Get<MarchBaseData>("march")));

        //border
        AddBottomBorder();

        CoreBase.Game.MarchManager.QueueChanged += QueueChangedHandler;

        CreateFightingControl();
        UpdateCaption();
    }

    /// <summary>
    /// The event arguments are ignored, so any queue change re-evaluates this panel's march.
    /// Example: a Reinforcement to a CastleIsland with type CastleBattle shows the battle text and
    /// hides the background. Any other march type at a castle keeps the background.
    /// </summary>
    private void QueueChangedHandler(UpdateTypes v1, int v2, List<string> v3)
    {
        MarchBaseData march = Data.Get<MarchBaseData>("march");

        bool bg_visible = true;
        bool f_visible = false;

        bool isCastle = march.Location.Type == LocationType.Castle || march.Location.Type == LocationType.CastleAtoll || march.Location.Type == LocationType.CastleIsland;

        if (march.Direction == MarchDirection.Monster)
        {
            UpdateFightingText(_monsterFightingText);
            bg_visible = false;
            f_visible = true;
        }
        else if (isCastle && march.Direction == MarchDirection.Reinforcement)
        {
            switch (march.Type)
            {
                case MarchType.CastleRaid:
                case MarchType.CastleBattle:
                    UpdateFightingText(Language.PlaceOfPower_Title_Dialog.YourTroopsAreParticipatingInBattle);
                    bg_visible = false;
                    f_visible = true;
                    break;
            }
        }

        _background.Visible = bg_visible;
        _fighting.Visible = f_visible;
        UpdateCaption();
    }

    /// <summary>
    /// _monsterFightingText is still unset when the text control is built, so the text is applied
    /// afterwards through UpdateFightingText. If HumanDataProvider.Create returns null, the monster
    /// text stays unset.
    /// </summary>
    private void CreateFightingControl()
    {
        _fighting = new BackgroundControl();
        _fighting.Visible = false;
        AddChild(_fighting);
        VerticalLayout fightingLayout = _fighting.AddChild<VerticalLayout>(IoCSetup.Resolve<VerticalLayout>());

        MarchBaseData march = Data.Get<MarchBaseData>("march");
        _fightingTextControl = new TextWithOrnament(_monsterFightingText, "[dca563]", "Common/TextWithOrnament30Font");
        fightingLayout.AddChild<TextWithOrnament>(_fightingTextControl);


        HumanDataProvider monsterDataProvider = HumanDataProvider.Create(march.Type);
        if (monsterDataProvider != null)
        {
            _monsterFightingText = monsterDataProvider.TextProvider.MonsterFightInProcess;
            UpdateFightingText(_monsterFightingText);
        }
    }

    private void UpdateCaption()
    {
        MarchBaseData march = Data.Get<MarchBaseData>("march");
        if (march.Direction == MarchDirection.Garrison) Caption = Language.CommandCenter_Dialog.Tab_Garrisons;
        else Caption = Language.CommandCenter_Dialog.Tab_Marches;
    }

    /// <summary>
    /// The null guard covers calls that arrive before CreateFightingControl has run.
    /// </summary>
    private void UpdateFightingText(string text)
    {
        if (_fightingTextControl == null) return;
        _fightingTextControl.UpdateText(text);
    }
}
