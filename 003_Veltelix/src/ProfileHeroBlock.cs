/*
 * Shows the hero and the active counselor of the current city, and opens their detail screens when
 * clicked. The constructor subscribes to hero and counselor manager events, and Clean removes the
 * same handlers. Every relevant event reruns UpdateData, which rebuilds every bound value from
 * CoreBase.Game.User.CurrentCity. When there is no active counselor, HasCounselor turns false and
 * the counselor values are left unchanged. HideCounselorInfo tracks whether a council building
 * exists.
 */
using System;
using EZData;
using Braredex.Vikings.Server.API.Counselor;
using UnityEngine;

public class ProfileHeroBlock : DynamicControl
{
    // Members
	private readonly Property<String> _privateHeroNameProperty = new Property<String>();
	private readonly Property<String> _privateheroLevelProperty = new Property<String>();
    private readonly Property<Texture2D> _privateHeroImageProperty = new Property<Texture2D>();

    private readonly Property<Texture2D> _privateCounselorImageProperty = new Property<Texture2D>();
    private readonly Property<String> _privateCounselorNameProperty = new Property<String>();
    private readonly Property<int> _privateCounselorLevelProperty = new Property<int>();
    private readonly Property<int> _privateCounselorQualityProperty = new Property<int>();
    private readonly Property<String> _privateCounselorQualityTextProperty = new Property<String>();
    private readonly Property<String> _privateCounselorQualityColorProperty = new Property<String>();
    private readonly Property<Boolean> _privateHasCounselorProperty = new Property<Boolean>();
    private readonly Property<Boolean> _privateHideCounselorInfoProperty = new Property<Boolean>();

    // Methods
    public ProfileHeroBlock() : base("BuildingsPanel/Castle/ProfileHeroBlock")
    {
        // Subscriptions are made at construction, before CreateControls, so Clean must run for the
        // block to stop receiving events.
        CoreBase.Game.HeroManager.HeroChanged += HeroManagerOnHeroChanged;
        CoreBase.Game.CounselorManager.CounselorLevelChanged += CounselorLevelChangedHandler;
        CoreBase.Game.CounselorManager.CounselorQualityChanged += CounselorQualityChangedHandler;
        CoreBase.Game.CounselorManager.CounselorActivatedChanged += CounselorActivatedChangedHandler;
    }

    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.HeroManager.HeroChanged -= HeroManagerOnHeroChanged;
        CoreBase.Game.CounselorManager.CounselorLevelChanged -= CounselorLevelChangedHandler;
        CoreBase.Game.CounselorManager.CounselorQualityChanged -= CounselorQualityChangedHandler;
        CoreBase.Game.CounselorManager.CounselorActivatedChanged -= CounselorActivatedChangedHandler;
    }

    /// <summary>
    /// The changed hero's index is ignored; the whole block is refreshed from the current city.
    /// </summary>
    private void HeroManagerOnHeroChanged(int i)
    {
        UpdateData();
    }

    /// <summary>
    /// Any activation change refreshes the block, because it may change which counselor is active
    /// or remove it.
    /// </summary>
    private void CounselorActivatedChangedHandler(Data.CounselorData data)
    {
        UpdateData();
    }

    private void CounselorQualityChangedHandler(Data.CounselorData data, CounselorQuality quality)
    {
        // Changes to counselors other than the active one are ignored. This is a reference
        // comparison with ActiveCounselor.
        if (data != CoreBase.Game.User.CurrentCity.ActiveCounselor)
            return;

        UpdateData();
    }
    private void CounselorLevelChangedHandler(Data.CounselorData data, int level)
    {
        if (data != CoreBase.Game.User.CurrentCity.ActiveCounselor)
            return;

        UpdateData();
    }

    #region Fields
	/// <summary>
	/// Each ...Property getter exposes an EZData property for binding, and the plain property of
	/// the same name reads or writes its value.
	/// </summary>
	public Property<String> HeroNameProperty
    {
        get{ return this._privateHeroNameProperty; }
    }
	
	public String HeroName
	{
        get{ return this.HeroNameProperty.GetValue(); }
        set{ this.HeroNameProperty.SetValue(value); }
    }
	
	public Property<String> HeroLevelProperty
    {
        get{ return this._privateheroLevelProperty; }
    }
	
	/// <summary>
	/// Stored as text, because UpdateData converts the hero level with ToString.
	/// </summary>
	public String HeroLevel
	{
        get{ return this.HeroLevelProperty.GetValue(); }
        set{ this.HeroLevelProperty.SetValue(value); }
    }
	
	public Property<Texture2D> HeroImageProperty
    {
        get{ return this._privateHeroImageProperty; }
    }
	
	public Texture2D HeroImage
	{
        get{ return this.HeroImageProperty.GetValue(); }
        set{ this.HeroImageProperty.SetValue(value); }
    }
	
	public Property<Texture2D> CounselorImageProperty
    {
        get{ return this._privateCounselorImageProperty; }
    }
	
	public Texture2D CounselorImage
	{
        get{ return this.CounselorImageProperty.GetValue(); }
        set{ this.CounselorImageProperty.SetValue(value); }
    }
	
	public Property<String> CounselorNameProperty
    {
        get{ return this._privateCounselorNameProperty; }
    }
	
	public String CounselorName
	{
        get{ return this.CounselorNameProperty.GetValue(); }
        set{ this.CounselorNameProperty.SetValue(value); }
    }
	
	public Property<int> CounselorLevelProperty
    {
        get{ return this._privateCounselorLevelProperty; }
    }
	
	public int CounselorLevel
	{
        get{ return this.CounselorLevelProperty.GetValue(); }
        set{ this.CounselorLevelProperty.SetValue(value); }
    }
	
	public Property<int> CounselorQualityProperty
    {
        get{ return this._privateCounselorQualityProperty; }
    }
	
	/// <summary>
	/// Holds the counselor quality enum as an int, which also serves as the index into the quality
	/// text table.
	/// </summary>
	public int CounselorQuality
	{
        get{ return this.CounselorQualityProperty.GetValue(); }
        set{ this.CounselorQualityProperty.SetValue(value); }
    }
	
	public Property<String> CounselorQualityTextProperty
    {
        get{ return this._privateCounselorQualityTextProperty; }
    }
	
	public String CounselorQualityText
	{
        get{ return this.CounselorQualityTextProperty.GetValue(); }
        set{ this.CounselorQualityTextProperty.SetValue(value); }
    }

    public Property<String> CounselorQualityColorProperty
    {
        get { return this._privateCounselorQualityColorProperty; }
    }

    public String CounselorQualityColor
    {
        get { return this.CounselorQualityColorProperty.GetValue(); }
        set { this.CounselorQualityColorProperty.SetValue(value); }
    }

    public Property<Boolean> HasCounselorProperty
    {
        get{ return this._privateHasCounselorProperty; }
    }
	
	public Boolean HasCounselor
	{
        get{ return this.HasCounselorProperty.GetValue(); }
        set{ this.HasCounselorProperty.SetValue(value); }
    }

    public Property<Boolean> HideCounselorInfoProperty
    {
        get { return this._privateHideCounselorInfoProperty; }
    }

    public Boolean HideCounselorInfo
    {
        get { return this.HideCounselorInfoProperty.GetValue(); }
        set { this.HideCounselorInfoProperty.SetValue(value); }
    }

    /// <summary>
    /// With an active counselor, this opens that counselor's info panel. Otherwise it opens the
    /// council building panel, and does nothing if no council has been built.
    /// </summary>
    public void ClickCounselorDetails()
    {
        Data.CounselorData counselor = CoreBase.Game.User.CurrentCity.ActiveCounselor;
        if (counselor != null)
            PanelManager.OpenCounselorInfoPanel(counselor.Id, counselor);
        else
        {
            Data.BuildingData buildingData =DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Council);
            if (buildingData != null)
                PanelManager.OpenBuildingPanel(buildingData, 1);
        }
    }

    /// <summary>
    /// Plays the sound of the hero building type before anything else, so the click is heard even
    /// when the alert appears.
    /// </summary>
    public void ClickHeroDetails()
    {
        SoundManager.Instance.PlaySoundByBuildingType(DictionaryInfo.BuildingType.PalaceWarrior);
        var heroBuildings = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.PalaceWarrior, CoreBase.Game.User.CurrentCityId);
        // If the current city has no building of this type, an alert with a Back button opens
        // instead of the panel.
        if (heroBuildings.Count == 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                string.Format(Language.BuildingInfo.BuildingNIsntConstructedYet,
                    DataHelper.GetBuildingName((int)DictionaryInfo.BuildingType.PalaceWarrior)), PanelManager.Back,
                Language.Common.Back);
            return;
        }

        // The first matching building is used. The panel opens with "tabIndex" set to 1 in its
        // data.
        var buildingData = heroBuildings[0];
        var panelData = new PanelData {CityId = buildingData.CityId, PlacementId = buildingData.PlacementId};
        panelData.Set("buildingData", buildingData);
        panelData.Set("tabIndex", 1);
        PanelManager.Instance.OpenPanel(typeof(BuildingPanel), panelData, -1);
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        UpdateData();
    }

    /// <summary>
    /// Virtual so subclasses can show a different name; by default it is the current city's hero
    /// name.
    /// </summary>
    protected virtual string GetHeroName()
    {
        return CoreBase.Game.User.CurrentCity.Hero.Name;
    }

    /// <summary>
    /// Hero values are written every time. Counselor values are written only when a counselor is
    /// active, so after the counselor is removed the old values stay bound and only HasCounselor
    /// turns false.
    /// </summary>
    private void UpdateData()
    {
        HeroName = GetHeroName();
        HeroLevel = CoreBase.Game.User.CurrentCity.Hero.Level.ToString();
        SetImage(HeroImageProperty, DataHelper.GetHeroSkinIcon(CoreBase.Game.User.CurrentCity.Hero));

        Data.CounselorData activeCounselor = CoreBase.Game.User.CurrentCity.ActiveCounselor;

        HasCounselor = activeCounselor != null;
        // Hidden when no council building exists, which is independent of whether a counselor is
        // active.
        HideCounselorInfo = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Council) == null;

        if (HasCounselor)
        {
            // The counselor's display name and icon come from the game dictionary, keyed by the
            // counselor's Id.
            DictionaryInfo.Counselor dict = CoreBase.Game.Dictionary.Counselors[activeCounselor.Id];
            CounselorName = dict.Name;
            CounselorLevel = activeCounselor.Level;
            CounselorQuality = (int)activeCounselor.Quality;
            // The quality is cast to int first, and that int indexes the localized quality names.
            CounselorQualityText = (string)Language.Advisor.AdvisorQuality[CounselorQuality];
            SetImage(CounselorImageProperty, dict.Icon);

            UpdateCounselorClassSprite();
        }
    }

    /// <summary>
    /// Reads ActiveCounselor again rather than taking it as an argument. UpdateData calls this only
    /// when a counselor is active.
    /// </summary>
    protected virtual void UpdateCounselorClassSprite()
    {
        CounselorQualityColor = DataHelper.GetCounselorQualityColor(CoreBase.Game.User.CurrentCity.ActiveCounselor.Quality);
    }
    #endregion
}
