/*
 * Shows one alliance in a mail report block: its tag, name and crest, or a warning text when the
 * alliance Id is zero. The alliance and the battle result are fixed at construction, and
 * CreateControls copies them into bound properties. PressStart and PressEnd switch the
 * ClickEffectEnable flag on and off. ShowAllianceInfo requests full alliance data, and the
 * server's AllianceInfo event delivers the reply to a one-shot handler. That handler opens
 * EnemyAlliancePanel and plays the alliance sound. Clean detaches the handler so a reply that
 * arrives after teardown is ignored.
 */
using UnityEngine;

public class DefenceSummaryMailAllianceInfoBlock : DynamicControl
{
    /// <summary>
    /// The alliance never changes after construction; every method reads its Id, Tag, Name or Gerb
    /// from it.
    /// </summary>
    protected readonly Data.AllianceData Alliance;
    private readonly EZData.Property<Texture2D> _privateFormTextureProperty = new EZData.Property<Texture2D>();
    private readonly EZData.Property<Texture2D> _privateIconTextureProperty = new EZData.Property<Texture2D>();
    private readonly EZData.Property<bool> _privateInfoExistsProperty = new EZData.Property<bool>();
    private readonly EZData.Property<string> _privateInfoTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateAllianceTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateAllianceTitleProperty = new EZData.Property<string>();
    private readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();
    /// <summary>
    /// Victory starts as true here, and the constructor then overwrites it with the won argument.
    /// </summary>
    private readonly EZData.Property<bool> _privateVictoryProperty = new EZData.Property<bool>(true);

    public DefenceSummaryMailAllianceInfoBlock(Data.AllianceData alliance, bool won)
        : base("Mail/Report/Block/UserAllianceInfoBlock")
    {
        Alliance = alliance;
        Victory = won;
    }

    public EZData.Property<Texture2D> FormTextureProperty { get { return _privateFormTextureProperty; } }
    public Texture2D FormTexture { get { return FormTextureProperty.GetValue(); } set { FormTextureProperty.SetValue(value); } }
    public EZData.Property<Texture2D> IconTextureProperty { get { return _privateIconTextureProperty; } }
    public Texture2D IconTexture { get { return IconTextureProperty.GetValue(); } set { IconTextureProperty.SetValue(value); } }
    public EZData.Property<bool> InfoExistsProperty { get { return _privateInfoExistsProperty; } }
    public bool InfoExists { get { return InfoExistsProperty.GetValue(); } set { InfoExistsProperty.SetValue(value); } }
    public EZData.Property<string> InfoTextProperty { get { return _privateInfoTextProperty; } }
    public string InfoText { get { return InfoTextProperty.GetValue(); } set { InfoTextProperty.SetValue(value); } }
    public EZData.Property<string> AllianceTextProperty { get { return _privateAllianceTextProperty; } }
    public string AllianceText { get { return AllianceTextProperty.GetValue(); } set { AllianceTextProperty.SetValue(value); } }
    public EZData.Property<string> AllianceTitleProperty { get { return _privateAllianceTitleProperty; } }
    public string AllianceTitle { get { return AllianceTitleProperty.GetValue(); } set { AllianceTitleProperty.SetValue(value); } }
    public EZData.Property<bool> ClickEffectEnableProperty { get { return _privateClickEffectEnableProperty; } }
    public bool ClickEffectEnable { get { return ClickEffectEnableProperty.GetValue(); } set { ClickEffectEnableProperty.SetValue(value); } }
    public EZData.Property<bool> VictoryProperty { get { return _privateVictoryProperty; } }
    public bool Victory { get { return VictoryProperty.GetValue(); } set { VictoryProperty.SetValue(value); } }

    public void ShowAllianceInfo()
    {
        // Id zero is the case that CreateControls shows as a warning, so there is no alliance to
        // request.
        if (Alliance.Id == 0) { return; }

        // The -= before += keeps exactly one subscription across repeated calls, so a single reply
        // cannot open the panel twice.
        CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
        CoreBase.Server.Alliance.AllianceInfo += EnemyAllianceInfoHandler;
        CoreBase.Game.AllianceManager.GetAllianceInfo(Alliance.Id);
    }

    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    public override void Clean()
    {
        base.Clean();

        // The handler is detached after base cleanup, so a reply arriving after this block is
        // removed does not open a panel.
        CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        if (Alliance.Id == 0)
        {
            InfoExists = false;
            // With no alliance, the block shows an entry from Language.Message.Warnings instead of
            // the alliance title, and AllianceText is left unset.
            InfoText = (string)Language.Message.Warnings[41];
        }
        else
        {
            InfoExists = true;
            AllianceText = Language.Common.Alliance;
            // The title is the bracketed tag followed by the name, for example "[ABC] Northmen"
            // for tag ABC and name Northmen.
            AllianceTitle = string.Format("[{0}] {1}", Alliance.Tag, Alliance.Name);
        }

        // Crest setup runs in both branches, so Gerb is passed on even when the Id is zero.
        InitCrest(Alliance.Gerb);
    }

    private void InitCrest(string crest)
    {
        DataHelper.InitAllianceCrest(crest, IconTextureProperty, FormTextureProperty, SetImage);
    }

    private void EnemyAllianceInfoHandler(Data.AllianceData alliance)
    {
        // Detaching before doing anything else makes the handler fire once per ShowAllianceInfo
        // call.
        CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;

        var panelData = new PanelData();
        // The panel gets the Id and the full alliance object under the keys "allianceId" and
        // "alliance".
        panelData.Set("allianceId", alliance.Id);
        panelData.Set("alliance", alliance);

        PanelManager.Instance.OpenPanel(typeof(EnemyAlliancePanel), panelData);

        SoundManager.Instance.PlaySoundByName("alliance");
    }
}
