/*
 * Shows the player's name, avatar, power and time in game, with localized labels, and offers
 * buttons to change the name or avatar and to delete the profile. CreateControls fills every value
 * and then subscribes to UserManager.UserChanged. That handler refreshes only the name and the
 * avatar, and Clean removes the subscription.
 */
using System;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class ProfileInfoBlock : DynamicControl
{
    // Objects
	private readonly Data.UserStatistic			_userStatistics;
	
    // Parameters
	private readonly Property<String>   _privateUserNameProperty = new Property<String>();
    private readonly Property<String>   _privatePowerLabelProperty = new Property<String>();
    private readonly Property<String>   _privateDaysInGameLabelProperty = new Property<String>();
	private readonly Property<String> 	_privatePowerProperty = new Property<String>();
    private readonly Property<String> 	_privateDaysInGameProperty = new Property<String>();
    private readonly Property<String>   _privateChangeNameLabelProperty = new Property<String>();
    private readonly Property<String>   _privateChangeAvatarLabelProperty = new Property<String>();
    private readonly Property<String>   _privateDeleteProfileLabelProperty = new Property<String>();
    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

    // Methods
    public ProfileInfoBlock(Data.UserStatistic userStatistic, string prefab = null)
        : base(string.IsNullOrEmpty(prefab) ? "BuildingsPanel/Castle/ProfileUserName" : prefab)
	{
        _userStatistics = userStatistic;
    }

    #region Fields

    public Property<String> UserNameProperty
    {
        get{ return _privateUserNameProperty; }
    }
    public String UserName
    {
        get{ return UserNameProperty.GetValue(); }
        set{ UserNameProperty.SetValue(value); }
    }
    public Property<String> PowerLabelProperty
    {
        get { return _privatePowerLabelProperty; }
    }
    public String PowerLabel
    {
        get { return PowerLabelProperty.GetValue(); }
        set { PowerLabelProperty.SetValue(value); }
    }
    public Property<String> DaysInGameLabelProperty
    {
        get { return _privateDaysInGameLabelProperty; }
    }
    public String DaysInGameLabel
    {
        get { return DaysInGameLabelProperty.GetValue(); }
        set { DaysInGameLabelProperty.SetValue(value); }
    }
    public Property<String> PowerProperty
	{
        get{ return this._privatePowerProperty; }
    }
	
	public String Power
	{
        get{ return this.PowerProperty.GetValue(); }
        set{ this.PowerProperty.SetValue(value); }
    }
	
    public Property<String> DaysInGameProperty
	{
        get{ return this._privateDaysInGameProperty; }
    }
	
	public String DaysInGame
	{
        get{ return this.DaysInGameProperty.GetValue(); }
        set{ this.DaysInGameProperty.SetValue(value); }
    }

    public Property<String> ChangeNameLabelProperty
    {
        get { return this._privateChangeNameLabelProperty; }
    }

    public String ChangeNameLabel
    {
        get { return this.ChangeNameLabelProperty.GetValue(); }
        set { this.ChangeNameLabelProperty.SetValue(value); }
    }

    public Property<String> ChangeAvatarLabelProperty
    {
        get { return this._privateChangeAvatarLabelProperty; }
    }
	
	public String ChangeAvatarLabel
    {
        get { return this.ChangeAvatarLabelProperty.GetValue(); }
        set { this.ChangeAvatarLabelProperty.SetValue(value); }
    }

    public Property<String> DeleteProfileLabelProperty
    {
        get { return _privateDeleteProfileLabelProperty; }
    }
    public String DeleteProfileLabel
    {
        get { return DeleteProfileLabelProperty.GetValue(); }
        set { DeleteProfileLabelProperty.SetValue(value); }
    }

    public Property<Texture2D> ImageProperty
    {
        get { return this._privateImageProperty; }
    }

    public Texture2D Image
    {
        get { return this.ImageProperty.GetValue(); }
        set { this.ImageProperty.SetValue(value); }
    }

    public void ClickChangeName()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        // The panel type is resolved through IoCSetup, so whatever type is registered for
        // ChangePlayerNamePanel opens. The panel gets empty data.
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<ChangePlayerNamePanel>(), new PanelData());
    }

    public void ClickChangeAvatar()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<ChangePlayerAvatarPanel>(), new PanelData());
    }    
	#endregion

    #region Override ModelControl
	public override void Clean()
	{
		base.Clean();

        CoreBase.Game.UserManager.UserChanged -= UserChangedHandler;
	}
	#endregion

    #region Override ModelControl
    /// <summary>
    /// Plays the click sound first, then leaves the deletion to PanelManager.
    /// </summary>
    public void ClickDeleteProfile()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        PanelManager.DeleteUserProfile();
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        SetUserAvatar();
        UserName = CoreBase.Game.User.Name;
        PowerLabel = Language.Stronghold_Dialog.Power + ":";
        // Power is formatted with digit-group separators, and is set only here, so it does not
        // follow later changes.
        Power = Helper.FormatNumberWithSeparator(CoreBase.Game.User.Power);
        DaysInGameLabel = Language.Stronghold_Dialog.DaysInGame;
        // Adds the time since the application started to the stored total: 3600 stored seconds
        // plus 120 seconds of this session gives 3720 seconds, which is then turned into text.
        DaysInGame = Helper.SecondsToString(_userStatistics.Statistics[StatisticType.CommulativePlayTimeInSecs] + Time.realtimeSinceStartup);

        ChangeNameLabel = Language.Stronghold_Dialog.Connected_Win_Name_ChangeName;
        ChangeAvatarLabel = Language.Common.ChangeIcon;
        DeleteProfileLabel = Language.Common.DeleteProfile;

        // Subscribed last, after the values exist; Clean removes it.
        CoreBase.Game.UserManager.UserChanged += UserChangedHandler;
    }
    #endregion

    private void SetUserAvatar()
    {
        // The avatar loads into ImageProperty, so the bound image changes when the load finishes.
        Helper.LoadUserAvatar(CoreBase.Game.User.Avatar, ImageProperty);
    }
    
    /// <summary>
    /// Only the name and the avatar follow user changes; power and time in game keep the values set
    /// at creation.
    /// </summary>
    private void UserChangedHandler()
    {
        UserName = CoreBase.Game.User.Name;
        SetUserAvatar();
    }
}
