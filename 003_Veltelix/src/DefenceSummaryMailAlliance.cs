/*
 * Shows the player's own alliance as one participant card in a defence battle report. It reuses
 * the user card from its base class and swaps in the alliance tag, name, crest and power.
 * CreateControls fills the bound properties when the card is built. ShowAllianceInfo asks the
 * alliance manager for the alliance's data, and the server's AllianceInfo event delivers the reply
 * to a handler. That handler detaches itself, opens EnemyAlliancePanel and plays a sound. Clean
 * removes the handler so a late reply cannot open a panel after the card is gone.
 */
using UnityEngine;

public class DefenceSummaryMailAlliance : DefenceSummaryMailUser
{
    /// <summary>
    /// Each EZData property backs one of the typed accessors below, so setting a value goes through
    /// SetValue and reaches whatever is bound to it.
    /// </summary>
    private readonly EZData.Property<bool> _privateHideCoordinatesProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateIsAllianceProperty = new EZData.Property<bool>();
    private readonly EZData.Property<Texture2D> _privateFormTextureProperty = new EZData.Property<Texture2D>();
    private readonly EZData.Property<Texture2D> _privateIconTextureProperty = new EZData.Property<Texture2D>();

    public DefenceSummaryMailAlliance(Data.DefenceSummaryMailData.BattleData battle, bool attacker) : base(battle, attacker) { }

    public EZData.Property<bool> HideCoordinatesProperty { get { return _privateHideCoordinatesProperty; } }
    public bool HideCoordinates { get { return HideCoordinatesProperty.GetValue(); } set { HideCoordinatesProperty.SetValue(value); } }

    public EZData.Property<bool> IsAllianceProperty { get { return _privateIsAllianceProperty; } }
    public bool IsAlliance { get { return IsAllianceProperty.GetValue(); } set { IsAllianceProperty.SetValue(value); } }

    public EZData.Property<Texture2D> FormTextureProperty { get { return _privateFormTextureProperty; } }
    public Texture2D FormTexture { get { return FormTextureProperty.GetValue(); } set { FormTextureProperty.SetValue(value); } }

    public EZData.Property<Texture2D> IconTextureProperty { get { return _privateIconTextureProperty; } }
    public Texture2D IconTexture { get { return IconTextureProperty.GetValue(); } set { IconTextureProperty.SetValue(value); } }

    public void ShowAllianceInfo()
    {
        // An alliance Id of zero is the no-alliance case, so no request is sent and no panel
        // opens.
        if (Party.User.Alliance.Id == 0) { return; }

        // Removing before adding keeps a single subscription even if this is called several times
        // before the reply arrives, so one reply opens one panel.
        CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
        CoreBase.Server.Alliance.AllianceInfo += EnemyAllianceInfoHandler;
        CoreBase.Game.AllianceManager.GetAllianceInfo(Party.User.Alliance.Id);
    }

    public override void Clean()
    {
        base.Clean();

        CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
    }

    private void EnemyAllianceInfoHandler(Data.AllianceData alliance)
    {
        // The handler is one-shot: it detaches first, so a later AllianceInfo event from some
        // other request does not reopen the panel.
        CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;

        var panelData = new PanelData();
        panelData.Set("allianceId", alliance.Id);
        panelData.Set("alliance", alliance);

        PanelManager.Instance.OpenPanel(typeof(EnemyAlliancePanel), panelData);

        SoundManager.Instance.PlaySoundByName("alliance");
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The crest is set up before the Id check, so it runs for every card; DataHelper receives
        // both texture properties and SetImage to fill them.
        InitCrest(Party.User.Alliance.Gerb);

        HideCoordinates = true;
        IsAlliance = true;
        InfoExists = Party.User.Alliance.Id == 0;
        if (Party.User.Alliance.Id != 0)
        {
            Nickname = string.Format("[{0}] {1}", Party.User.Alliance.Tag, Party.User.Alliance.Name);
            PowerLabel = Language.Stronghold_Dialog.Power;
            Power = Helper.FormatNumberWithSeparator(Party.User.PowerTotal);
            SetPower(Party.ReceivePower);
        }
        else
        {
            Nickname = string.Empty;
            PowerLabel = string.Empty;
            Power = string.Empty;
            // With no alliance, the name and power labels are blanked and InfoText picks between
            // two texts based on UserInfoUnavailable from the base class.
            InfoText = UserInfoUnavailable ? Language.EmperorKingdom.InformationAboutJarleUnavailable_Report : Language.ReportsMoreDetailed_Dialogs.NoDefenders;
        }
    }

    private void InitCrest(string crest)
    {
        DataHelper.InitAllianceCrest(crest, IconTextureProperty, FormTextureProperty, SetImage);
    }
}
