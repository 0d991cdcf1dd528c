/*
 * Alert body shown when a counselor can gain no more experience. On creation it reads the
 * counselor from shared panel data under "counselorData". It then fills bindable texts with the
 * max-level message, the counselor's formatted level and a close caption. Its only action,
 * NoClick, goes back one panel. Each text is exposed twice: once as an EZData Property that the
 * view binds to, and once as a plain string wrapper over that property.
 */
using EZData;
using UnityEngine;
using Data;
using DictionaryInfo;

public class CounselorAddExpAlertContent : DynamicControl
{
    private readonly Property<string> _privateFirstTextProperty = new Property<string>();
    
    private readonly Property<string> _privateLevelValueProperty = new Property<string>();
    
    private readonly Property<string> _privateNoCaptionProperty = new Property<string>();
    
    protected CounselorData _counselorData;
    /// <summary>
    /// The view prefab comes from the hero alert layout; this counselor content reuses it.
    /// </summary>
    public CounselorAddExpAlertContent() : base("Hero/HeroAddExpAlertContent")
    {
    }
    
    public Property<string> FirstTextProperty
    {
        get
        {
            return _privateFirstTextProperty;
        }
    }
    
    public string FirstText
    {
        get
        {
            return FirstTextProperty.GetValue();
        }
        set
        {
            FirstTextProperty.SetValue(value);
        }
    }
    
    public Property<string> LevelValueProperty
    {
        get
        {
            return _privateLevelValueProperty;
        }
    }
    
    public string LevelValue
    {
        get
        {
            return LevelValueProperty.GetValue();
        }
        set
        {
            LevelValueProperty.SetValue(value);
        }
    }
    
    public Property<string> NoCaptionProperty
    {
        get
        {
            return _privateNoCaptionProperty;
        }
    }
    
    public string NoCaption
    {
        get
        {
            return NoCaptionProperty.GetValue();
        }
        set
        {
            NoCaptionProperty.SetValue(value);
        }
    }
    
    public void NoClick()
    {
        PanelManager.Back();
    }
    
    protected override void CreateControls()
    {
        base.CreateControls();
        // Lets the control size itself to its content in both directions.
        IsFlexibleHeight = IsFlexibleWidth = true;
        // Read once here, so the level shown is the level at the moment the alert is built.
        _counselorData = Data.Get<CounselorData>("counselorData");
        FirstText = Language.Advisor.YourShamanHasReachedMaximumLevel;
        NoCaption = Language.Common.Close;
        LevelValue = Helper.FormatNumberWithSeparator(_counselorData.Level);
    }
}
