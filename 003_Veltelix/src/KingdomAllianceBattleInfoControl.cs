/*
 * Displays an enemy alliance's name, power, rating, member count and crest through bindable
 * properties. CreateControls fills them at once from the "EnemyAllianceData" panel data, then
 * listens for the server's alliance info and requests it by the alliance id. SetAllianceInfo
 * removes its own subscription, so only the first reply refreshes the view, and Clean removes it
 * as well in case no reply came.
 */
using EZData;
using UnityEngine;

public class KingdomAllianceBattleInfoControl : KingdomInfoControl
{
    /// <summary>
    /// Starts as the panel data and is replaced by the server's reply.
    /// </summary>
    protected Data.AllianceData _allianceData;

    public KingdomAllianceBattleInfoControl() : base("Kingdoms/KingdomAllianceBattleInfo")
    {}

    #region AllianceNameProperty

    /// <summary>
    /// Each display value is kept in an EZData Property so views bound to it can follow changes;
    /// the plain getter and setter read and write that same Property.
    /// </summary>
    private readonly Property<string> _privateAllianceNameProperty = new Property<string>();

    public Property<string> AllianceNameProperty
    {
        get { return _privateAllianceNameProperty; }
    }

    public string AllianceName
    {
        get { return AllianceNameProperty.GetValue(); }
        set { AllianceNameProperty.SetValue(value); }
    }

    #endregion

    #region AlliancePowerProperty

    private readonly Property<string> _privateAlliancePowerProperty = new Property<string>();

    public Property<string> AlliancePowerProperty
    {
        get { return _privateAlliancePowerProperty; }
    }

    public string AlliancePower
    {
        get { return AlliancePowerProperty.GetValue(); }
        set { AlliancePowerProperty.SetValue(value); }
    }

    #endregion

    #region AllianceRatingProperty

    private readonly Property<string> _privateAllianceRatingProperty = new Property<string>();

    public Property<string> AllianceRatingProperty
    {
        get { return _privateAllianceRatingProperty; }
    }

    public string AllianceRating
    {
        get { return AllianceRatingProperty.GetValue(); }
        set { AllianceRatingProperty.SetValue(value); }
    }

    #endregion

    #region AllianceMembersProperty

    private readonly Property<string> _privateAllianceMembersProperty = new Property<string>();

    public Property<string> AllianceMembersProperty
    {
        get { return _privateAllianceMembersProperty; }
    }

    public string AllianceMembers
    {
        get { return AllianceMembersProperty.GetValue(); }
        set { AllianceMembersProperty.SetValue(value); }
    }

    #endregion

    #region AllianceFormTextureProperty property

    private readonly Property<Texture2D> _privateAllianceFormTextureProperty = new Property<Texture2D>();

    public Property<Texture2D> AllianceFormTextureProperty
    {
        get { return _privateAllianceFormTextureProperty; }
    }

    public Texture2D AllianceFormTexture
    {
        get { return AllianceFormTextureProperty.GetValue(); }
        set { AllianceFormTextureProperty.SetValue(value); }
    }
    #endregion

    #region AllianceIconTextureProperty property

    private readonly Property<Texture2D> _privateAllianceIconTextureProperty = new Property<Texture2D>();

    public Property<Texture2D> AllianceIconTextureProperty
    {
        get { return _privateAllianceIconTextureProperty; }
    }

    public Texture2D AllianceIconTexture
    {
        get { return AllianceIconTextureProperty.GetValue(); }
        set { AllianceIconTextureProperty.SetValue(value); }
    }
    #endregion

    public override void Clean()
    {
        base.Clean();
        CoreBase.Server.Alliance.AllianceInfo -= SetAllianceInfo;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _allianceData = Data.Get<Data.AllianceData>("EnemyAllianceData");

        SetAllianceInfo(_allianceData);
        
        CoreBase.Server.Alliance.AllianceInfo += SetAllianceInfo;
        // The request goes out after subscribing, so a reply raised during the call still reaches
        // SetAllianceInfo.
        CoreBase.Game.AllianceManager.GetAllianceInfo(_allianceData.Id);
    }

    /// <summary>
    /// Called once directly and once from the event. The name becomes "[tag] name", e.g. tag ABC
    /// and name North give "[ABC] North"; a rating place of -1 shows as "999+", and power uses the
    /// shared number-with-separator formatting.
    /// </summary>
    protected virtual void SetAllianceInfo(Data.AllianceData allianceData)
    {
        CoreBase.Server.Alliance.AllianceInfo -= SetAllianceInfo;

        _allianceData = allianceData;
        AllianceName = "[" + _allianceData.Tag + "] " + _allianceData.Name;
        AlliancePower = Helper.FormatNumberWithSeparator(_allianceData.Power);
        AllianceRating = _allianceData.RatingPlace == -1 ? "999+" : _allianceData.RatingPlace.ToString();
        AllianceMembers = _allianceData.MembersCount.ToString();

        // The crest built from the alliance's gerb fills both the icon and the form textures.
        InitCrest(_allianceData.Gerb, AllianceIconTextureProperty, AllianceFormTextureProperty);
    }
}
