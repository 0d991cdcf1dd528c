/*
 * Fills the ace boost info dialog. It reads the ace's dictionary entry and the city's ace data
 * from the panel data under "ace" and "aceData". It then fills the bound id, level, icon and
 * background properties and adds a bonus block that has no upgrade information. The close button
 * plays a sound and returns to the previous panel.
 */
using Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics;
using UnityEngine;

public class AceBoostInfoDialogContent : DynamicControl
{
    private DictionaryInfo.Ace _ace;
    private AceData _aceData;
    private readonly EZData.Property<int> _privateAceIdProperty = new EZData.Property<int>();
    private readonly EZData.Property<Texture2D> _privateIconProperty = new EZData.Property<Texture2D>();
    private readonly EZData.Property<Texture2D> _privateBackProperty = new EZData.Property<Texture2D>();
    private readonly EZData.Property<int> _privateLevelProperty = new EZData.Property<int>();
    private readonly EZData.Property<bool> _privateShowLevelProperty = new EZData.Property<bool>();

    public AceBoostInfoDialogContent() : base("Aces/Dialogs/AceBoostInfoDialogContent")
    {
    }

    public EZData.Property<int> AceIdProperty
    {
        get { return _privateAceIdProperty; }
    }
    public int AceId
    {
        get { return AceIdProperty.GetValue(); }
        set { AceIdProperty.SetValue(value); }
    }

    public EZData.Property<Texture2D> IconProperty
    {
        get { return _privateIconProperty; }
    }
    public Texture2D Icon
    {
        get { return IconProperty.GetValue(); }
        set { IconProperty.SetValue(value); }
    }
    public EZData.Property<Texture2D> BackProperty
    {
        get { return _privateBackProperty; }
    }
    public Texture2D Back
    {
        get { return BackProperty.GetValue(); }
        set { BackProperty.SetValue(value); }
    }


    public EZData.Property<int> LevelProperty
    {
        get { return _privateLevelProperty; }
    }
    public int Level
    {
        get { return LevelProperty.GetValue(); }
        set { LevelProperty.SetValue(value); }
    }

    public EZData.Property<bool> ShowLevelProperty
    {
        get { return _privateShowLevelProperty; }
    }
    public bool ShowLevel
    {
        get { return ShowLevelProperty.GetValue(); }
        set { ShowLevelProperty.SetValue(value); }
    }

    public override Transform ContentTransform
    {
        // Child rows added through AddChild are placed under the transform named Content.
        get { return Find("Content"); }
    }

    public void CloseButtonClick()
    {
        SoundManager.Instance.PlaySoundByName("window_close");
        PanelManager.Back();
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // The ace entry must be present, since its Id is read without a null check; aceData can be
        // null for an ace the city does not own.
        _ace = Data.Get<DictionaryInfo.Ace>("ace");
        _aceData = Data.Get<AceData>("aceData");
        
        AceId = _ace.Id;
        // Without city data the level is 0 and ShowLevel is false, which hides the level display.
        Level = _aceData?.Level ?? 0;
        ShowLevel = _aceData != null;
        DataHelper.SetAceImages(_ace, IconProperty, BackProperty, SetImage);
        
        // Passing false hides next-level differences and the experience and power rows.
        AddChild(new AceBoostBonusBlock(_ace, false));
    }
}
