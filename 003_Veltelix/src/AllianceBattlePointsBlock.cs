/*
 * Shows the user's own alliance against the enemy alliance of the opened competition: crests,
 * names, formatted points and two bar values. CreateControls reads CompetitionOpened and fills
 * everything from the enemy alliance supplied by AllianceBattleHelper. Clicking either side calls
 * the server for alliance info, with error 1037 listed in WarningsToIgnore while the request is
 * open. A successful reply opens EnemyAlliancePanel. Error 1037 instead refills the block with no
 * enemy, so the enemy side shows as disbanded with zero points. Each exit path (reply, error 1037,
 * Clean) removes 1037 from the ignore list and detaches both handlers.
 */
using System;
using EZData;
using UnityEngine;

public class AllianceBattlePointsBlock : DynamicControl
{
    /// <summary>
    /// This is set in CreateControls from CompetitionOpened. While it is null, both click methods
    /// do nothing.
    /// </summary>
    private CompetitionData _competitionData;
    private readonly Property<Texture2D> _privateAllianceFormImageSelfProperty = new Property<Texture2D>();
    private readonly Property<Texture2D> _privateAllianceIconImageSelfProperty = new Property<Texture2D>();
    private readonly Property<Texture2D> _privateAllianceFormImageEnemyProperty = new Property<Texture2D>();
    private readonly Property<Texture2D> _privateAllianceIconImageEnemyProperty = new Property<Texture2D>();
    private readonly Property<bool> _privateEnemyAllianceExistsProperty = new Property<bool>();
    private readonly Property<string> _privateAlliancePoints1Property = new Property<string>();
    private readonly Property<string> _privateAlliancePoints2Property = new Property<string>();
    private readonly Property<string> _privateAllianceName1Property = new Property<string>();
    private readonly Property<string> _privateAllianceName2Property = new Property<string>();
    private readonly Property<string> _privateAllianceTitleName1Property = new Property<string>();
    private readonly Property<string> _privateAllianceTitleName2Property = new Property<string>();
    private readonly Property<float> _privateScrollValueFirstProperty = new Property<float>();
    private readonly Property<float> _privateScrollValueSecondProperty = new Property<float>();
    private readonly Property<bool> _privateIsVisibleUpBorderProperty = new Property<bool>();

    /// <summary>
    /// Pairs an alliance's data with its raw points, so the click and ratio code reads one value
    /// instead of going back to the competition data.
    /// </summary>
    private struct AllianceInfoData
    {
        public Data.AllianceData Alliance;
        public double Points;
    }

    private AllianceInfoData _myAllianceInfo;
    /// <summary>
    /// The enemy's Alliance is null when there is no enemy, and its Points are then 0.
    /// </summary>
    private AllianceInfoData _enemyAllianceInfo;

    /// <summary>
    /// The flag only controls the bound upper-border visibility.
    /// </summary>
    public AllianceBattlePointsBlock(bool isParentInfoTab) : base("Competitions/AllianceBattle/AllianceBattlePointsBlock")
    {
        IsVisibleUpBorder = isParentInfoTab;
    }

    public Property<Texture2D> AllianceFormImageSelfProperty
    {
        get { return _privateAllianceFormImageSelfProperty; }
    }

    public Texture2D AllianceFormImageSelf
    {
        get { return AllianceFormImageSelfProperty.GetValue(); }
        set { AllianceFormImageSelfProperty.SetValue(value); }
    }

    public Property<Texture2D> AllianceIconImageSelfProperty
    {
        get { return _privateAllianceIconImageSelfProperty; }
    }

    public Texture2D AllianceIconImageSelf
    {
        get { return AllianceIconImageSelfProperty.GetValue(); }
        set { AllianceIconImageSelfProperty.SetValue(value); }
    }

    public Property<Texture2D> AllianceFormImageEnemyProperty
    {
        get { return _privateAllianceFormImageEnemyProperty; }
    }

    public Texture2D AllianceFormImageEnemy
    {
        get { return AllianceFormImageEnemyProperty.GetValue(); }
        set { AllianceFormImageEnemyProperty.SetValue(value); }
    }

    public Property<Texture2D> AllianceIconImageEnemyProperty
    {
        get { return _privateAllianceIconImageEnemyProperty; }
    }

    public Texture2D AllianceIconImageEnemy
    {
        get { return AllianceIconImageEnemyProperty.GetValue(); }
        set { AllianceIconImageEnemyProperty.SetValue(value); }
    }

    public Property<bool> EnemyAllianceExistsProperty
    {
        get { return _privateEnemyAllianceExistsProperty; }
    }

    public bool EnemyAllianceExists
    {
        get { return EnemyAllianceExistsProperty.GetValue(); }
        set { EnemyAllianceExistsProperty.SetValue(value); }
    }

    public Property<string> AlliancePoints1Property
    {
        get { return _privateAlliancePoints1Property; }
    }

    public string AlliancePoints1
    {
        get { return AlliancePoints1Property.GetValue(); }
        set { AlliancePoints1Property.SetValue(value); }
    }

    public Property<string> AlliancePoints2Property
    {
        get { return _privateAlliancePoints2Property; }
    }

    public string AlliancePoints2
    {
        get { return AlliancePoints2Property.GetValue(); }
        set { AlliancePoints2Property.SetValue(value); }
    }

    public Property<string> AllianceName1Property
    {
        get { return _privateAllianceName1Property; }
    }

    public string AllianceName1
    {
        get { return AllianceName1Property.GetValue(); }
        set { AllianceName1Property.SetValue(value); }
    }

    public Property<string> AllianceName2Property
    {
        get { return _privateAllianceName2Property; }
    }

    public string AllianceName2
    {
        get { return AllianceName2Property.GetValue(); }
        set { AllianceName2Property.SetValue(value); }
    }

    public Property<string> AllianceTitleName1Property
    {
        get { return _privateAllianceTitleName1Property; }
    }

    public string AllianceTitleName1
    {
        get { return AllianceTitleName1Property.GetValue(); }
        set { AllianceTitleName1Property.SetValue(value); }
    }

    public Property<string> AllianceTitleName2Property
    {
        get { return _privateAllianceTitleName2Property; }
    }

    public string AllianceTitleName2
    {
        get { return AllianceTitleName2Property.GetValue(); }
        set { AllianceTitleName2Property.SetValue(value); }
    }

    public Property<float> ScrollValueFirstProperty
    {
        get { return _privateScrollValueFirstProperty; }
    }

    public float ScrollValueFirst
    {
        get { return ScrollValueFirstProperty.GetValue(); }
        set { ScrollValueFirstProperty.SetValue(value); }
    }

    public Property<float> ScrollValueSecondProperty
    {
        get { return _privateScrollValueSecondProperty; }
    }

    public float ScrollValueSecond
    {
        get { return ScrollValueSecondProperty.GetValue(); }
        set { ScrollValueSecondProperty.SetValue(value); }
    }

    public Property<bool> IsVisibleUpBorderProperty
    {
        get { return _privateIsVisibleUpBorderProperty; }
    }

    public bool IsVisibleUpBorder
    {
        get { return IsVisibleUpBorderProperty.GetValue(); }
        set { IsVisibleUpBorderProperty.SetValue(value); }
    }

    public void AllianceClick1()
    {
        if (_competitionData == null)
            return;
        TryOpenAllianceInfoPanel(_myAllianceInfo.Alliance.Id);
    }

    public void AllianceClick2()
    {
        if (_competitionData == null)
            return;
        // A missing enemy is sent as id 0. TryOpenAllianceInfoPanel treats it as a non-own id and,
        // since EnemyAllianceExists is false, shows the disbanded alert.
        TryOpenAllianceInfoPanel(_enemyAllianceInfo.Alliance == null ? 0 : _enemyAllianceInfo.Alliance.Id);
    }

    /// <summary>
    /// Undoes what TryOpenAllianceInfoPanel set up, in case the block is removed while a request is
    /// still open.
    /// </summary>
    public override void Clean()
    {
        base.Clean();
        CoreBase.Server.Error.Error -= ErrorHandler;
        CoreBase.Game.WarningsToIgnore.Remove(1037);
        CoreBase.Server.Alliance.AllianceInfo -= AllianceGetInfoHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _competitionData = CoreBase.Game.User.CompetitionOpened;

        // The enemy alliance comes from the helper's custom data, while the points come from
        // AlliancesInfoPair inside FillAllianceInfosAndPoints.
        FillAllianceInfosAndPoints(AllianceBattleHelper.GetCustom(_competitionData).EnemyAlliance);
    }

    /// <summary>
    /// The base version moves only the first bar; FillAllianceInfosAndPoints pins the second bar at
    /// 1.
    /// </summary>
    protected virtual void SetScrollsValue(float value)
    {
        ScrollValueFirst = value;
    }

    private void SetAllianceTexture(string gerb, Property<Texture2D> iconImage, Property<Texture2D> formImage)
    {
        // The crest is loaded into the given icon and form properties, with this control's
        // SetImage doing the loading.
        DataHelper.InitAllianceCrest(gerb, iconImage, formImage, SetImage);
    }

    private void SetGreyAllianceTexture(Property<Texture2D> formImage)
    {
        CrestColor crestColor = (CrestColor)CoreBase.Game.Dictionary.AllianceCrestsColors[1];
        string formName = crestColor.Forms[1].AssetId;
        SetImage(formImage, formName, false);
    }

    private void TryOpenAllianceInfoPanel(int allianceId)
    {
        // Any id other than the own alliance's counts as the enemy. With no enemy, the alert is
        // shown and no request is sent.
        if (allianceId != _myAllianceInfo.Alliance.Id && !EnemyAllianceExists)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.BattleOfClans.ClanRivalWasDisbanded,
                PanelManager.Back, Language.Common.Close, null, null, false);
            return;
        }

        // Detaching before attaching keeps one subscription per handler, so repeated clicks do not
        // make a reply run the handlers twice.
        CoreBase.Server.Error.Error -= ErrorHandler;
        CoreBase.Server.Alliance.AllianceInfo -= AllianceGetInfoHandler;
        // 1037 stays in WarningsToIgnore until a reply, error 1037 or Clean removes it.
        CoreBase.Game.WarningsToIgnore.Add(1037);
        CoreBase.Server.Error.Error += ErrorHandler;
        CoreBase.Server.Alliance.AllianceInfo += AllianceGetInfoHandler;

        CoreBase.Game.AllianceManager.GetAllianceInfo(allianceId);
    }

    /// <summary>
    /// Any code other than 1037 returns at once, leaving both handlers attached and 1037 in the
    /// ignore list.
    /// </summary>
    private void ErrorHandler(int error)
    {
        if (error != 1037)
            return;

        CoreBase.Game.WarningsToIgnore.Remove(1037);
        CoreBase.Server.Error.Error -= ErrorHandler;
        CoreBase.Server.Alliance.AllianceInfo -= AllianceGetInfoHandler;

        PanelManager.OpenAlertDialog(Language.Message.Attention, Language.BattleOfClans.ClanRivalWasDisbanded,
            PanelManager.Back, Language.Common.Close, null, null, false);

        // Refilling with null marks the enemy as missing: the name becomes the disbanded text, its
        // points become 0 and the first bar goes to 1 when the total is zero.
        FillAllianceInfosAndPoints(null);
    }

    /// <summary>
    /// On success it removes 1037, detaches both handlers and opens EnemyAlliancePanel with the
    /// data under "alliance".
    /// </summary>
    private void AllianceGetInfoHandler(Data.AllianceData allianceData)
    {
        CoreBase.Game.WarningsToIgnore.Remove(1037);
        CoreBase.Server.Error.Error -= ErrorHandler;
        CoreBase.Server.Alliance.AllianceInfo -= AllianceGetInfoHandler;

        PanelData data = new PanelData();
        data.Set("alliance", allianceData);

        PanelManager.Instance.OpenPanel(typeof(EnemyAlliancePanel), data);
        SoundManager.Instance.PlaySoundByName("alliance");
    }

    /// <summary>
    /// Both checks log a warning and return before any bound value changes, so the view keeps what
    /// it showed before.
    /// </summary>
    private void FillAllianceInfosAndPoints(Data.AllianceData enemyAllianceData)
    {
        if (_competitionData == null)
        {
            CoreBase.LogWarning("AllianceBattlePointsBlock::FillAllianceInfosAndPoints Competition data not exists");
            return;
        }

        if (AllianceBattleHelper.GetCustom(_competitionData).SelfAlliance == null)
        {
            CoreBase.LogWarning("AllianceBattlePointsBlock::FillAllianceInfosAndPoints Self Alliance is not exists");
            return;
        }

        // The enemy counts only when its data is non-null and its id is non-zero. Otherwise its
        // points are forced to 0, whatever AlliancesInfoPair holds.
        EnemyAllianceExists = enemyAllianceData != null && enemyAllianceData.Id != 0;

        _enemyAllianceInfo = new AllianceInfoData()
        {
            Alliance = enemyAllianceData,
            Points = EnemyAllianceExists ?  _competitionData.AlliancesInfoPair.EnemyPoints : 0
        };

        _myAllianceInfo = new AllianceInfoData()
        {
            Alliance = AllianceBattleHelper.GetCustom(_competitionData).SelfAlliance,
            Points = _competitionData.AlliancesInfoPair.SelfPoints
        };

        // The own side is filled on every pass that gets past the checks above.
        SetAllianceTexture(_myAllianceInfo.Alliance.Gerb, AllianceIconImageSelfProperty, AllianceFormImageSelfProperty);
        AllianceName1 = _myAllianceInfo.Alliance.Name;
        AlliancePoints1 = Helper.FormatNumberWithSeparator(Math.Round(_myAllianceInfo.Points), ",");

        if (EnemyAllianceExists)
        {
            SetAllianceTexture(_enemyAllianceInfo.Alliance.Gerb, AllianceIconImageEnemyProperty, AllianceFormImageEnemyProperty);
            AllianceName2 = _enemyAllianceInfo.Alliance.Name;
        }
        else
        {
            // The disbanded label is wrapped in colour markup. The enemy crest properties are not
            // touched in this branch, so previously set textures remain.
            AllianceName2 = string.Format("[553615]{0}[-]", Language.BattleOfClans.Disbanded);
        }
        // Written in both branches, so a missing enemy shows "0".
        AlliancePoints2 = Helper.FormatNumberWithSeparator(Math.Round(_enemyAllianceInfo.Points), ",");

        // The second bar stays full and the first shows the own share, rounded to two places; e.g.
        // 1000 against 3000 gives 0.25, and 2 against 1 gives 0.67. With a zero total, the first
        // bar shows 0.5 if the enemy exists and 1 if it does not.
        double allPoints = _myAllianceInfo.Points + _enemyAllianceInfo.Points;
        ScrollValueSecond = 1f;
        if (allPoints > 0)
        {
            double value = Math.Round(_myAllianceInfo.Points / allPoints, 2);
            SetScrollsValue((float)value);
        }
        else
        {
            SetScrollsValue(EnemyAllianceExists ? 0.5f : 1);
        }
    }
}
