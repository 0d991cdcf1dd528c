/*
 * Builds the monster side of a battle report. CreateControls reads the report's Monster and Mail
 * into bindable Property values: name, level, boss flag, life text, two progress-bar fractions and
 * coordinates text. PreferableSize repeats the same damage-percent calculation to pick the block's
 * height. The info button sends a location request through the kingdom manager, and the answer
 * comes back on KingdomLocationsUpdateEvent, which CreateControls subscribes and Clean
 * unsubscribes. _isInfoClicked links the request and the answer, so a repeated click sends nothing
 * and updates the block did not ask for are ignored.
 */
using System;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;

/// <summary>
/// Each value here comes as a pair: an EZData Property for the prefab's bindings, and a plain
/// getter and setter that read or write that same Property.
/// </summary>
public class ReportMonsterInfoBlock : ReportMailBattlePartyBlock
{
    /// <summary>
    /// Height of the "Message" widget as last measured in PreferableSize; only PreferableSize
    /// writes it.
    /// </summary>
    private int _messageHeight;
    /// <summary>
    /// True from the moment an info request is sent until the answer is handled or the world
    /// location dialog opens. It blocks repeated clicks and makes MonsterLocationDataRecieved
    /// ignore updates this block did not ask for.
    /// </summary>
    private bool _isInfoClicked;
    private readonly Property<string> _privateMonsterNameProperty = new Property<string>();
    private readonly Property<int> _privateMonsterLevelProperty = new Property<int>();
    private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();
    private readonly Property<string> _privateLifeLabelProperty = new Property<string>();
    private readonly Property<string> _privateLifeValueProperty = new Property<string>();
    private readonly Property<float> _privateScrollValueFirstProperty = new Property<float>();
    private readonly Property<float> _privateScrollValueSecondProperty = new Property<float>();
    private readonly Property<bool> _privateShowMessageProperty = new Property<bool>();
    private readonly Property<bool> _privateShowLocationCoordsProperty = new Property<bool>();
    private readonly Property<string> _privateGotoMonsterTextProperty = new Property<string>();
    private readonly Property<string> _privateInfoBtnTextProperty = new Property<string>();
    private readonly Property<Vector2> _privateInfoBlockPositionProperty = new Property<Vector2>();
    private readonly Property<bool> _privateIsLevelVisibleProperty = new Property<bool>();
    private readonly Property<string> _privateAdditionalMonsterIconProperty = new Property<string>();
    private readonly Property<int> _privateMonsterKindProperty = new Property<int>();
    private readonly Property<bool> _privateIsMonsterBossProperty = new Property<bool>();
    private readonly Property<bool> _privateInfoBlockVisibleProperty = new Property<bool>();

    public ReportMonsterInfoBlock(bool attacker, string prefabName = "ReportMonsterInfoBlock")
        : base(attacker, prefabName)
    {
    }

    public Property<string> MonsterNameProperty
    {
        get { return _privateMonsterNameProperty; }
    }

    public string MonsterName
    {
        get { return MonsterNameProperty.GetValue(); }
        set { MonsterNameProperty.SetValue(value); }
    }

    public Property<int> MonsterLevelProperty
    {
        get { return _privateMonsterLevelProperty; }
    }

    public int MonsterLevel
    {
        get { return MonsterLevelProperty.GetValue(); }
        set { MonsterLevelProperty.SetValue(value); }
    }

    public Property<Texture2D> IconProperty
    {
        get { return _privateIconProperty; }
    }

    public Texture2D Icon
    {
        get { return IconProperty.GetValue(); }
        set { IconProperty.SetValue(value); }
    }

    public Property<string> LifeLabelProperty
    {
        get { return _privateLifeLabelProperty; }
    }

    public string LifeLabel
    {
        get { return LifeLabelProperty.GetValue(); }
        set { LifeLabelProperty.SetValue(value); }
    }

    public Property<string> LifeValueProperty
    {
        get { return _privateLifeValueProperty; }
    }

    public string LifeValue
    {
        get { return LifeValueProperty.GetValue(); }
        set { LifeValueProperty.SetValue(value); }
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

    public Property<bool> ShowMessageProperty
    {
        get { return _privateShowMessageProperty; }
    }

    public bool ShowMessage
    {
        get { return ShowMessageProperty.GetValue(); }
        set { ShowMessageProperty.SetValue(value); }
    }

    public Property<bool> ShowLocationCoordsProperty
    {
        get { return _privateShowLocationCoordsProperty; }
    }

    public bool ShowLocationCoords
    {
        get { return ShowLocationCoordsProperty.GetValue(); }
        set { ShowLocationCoordsProperty.SetValue(value); }
    }

    public Property<string> GotoMonsterTextProperty
    {
        get { return _privateGotoMonsterTextProperty; }
    }

    public string GotoMonsterText
    {
        get { return GotoMonsterTextProperty.GetValue(); }
        set { GotoMonsterTextProperty.SetValue(value); }
    }

    public Property<string> InfoBtnTextProperty
    {
        get { return _privateInfoBtnTextProperty; }
    }

    public string InfoBtnText
    {
        get { return InfoBtnTextProperty.GetValue(); }
        set { InfoBtnTextProperty.SetValue(value); }
    }

    public Property<Vector2> InfoBlockPositionProperty
    {
        get { return _privateInfoBlockPositionProperty; }
    }

    public Vector2 InfoBlockPosition
    {
        get { return InfoBlockPositionProperty.GetValue(); }
        set { InfoBlockPositionProperty.SetValue(value); }
    }

    public Property<bool> IsLevelVisibleProperty
    {
        get { return _privateIsLevelVisibleProperty; }
    }

    public bool IsLevelVisible
    {
        get { return IsLevelVisibleProperty.GetValue(); }
        set { IsLevelVisibleProperty.SetValue(value); }
    }

    public Property<string> AdditionalMonsterIconProperty
    {
        get { return _privateAdditionalMonsterIconProperty; }
    }

    public string AdditionalMonsterIcon
    {
        get { return AdditionalMonsterIconProperty.GetValue(); }
        set { AdditionalMonsterIconProperty.SetValue(value); }
    }

    public Property<int> MonsterKindProperty
    {
        get { return _privateMonsterKindProperty; }
    }

    public int MonsterKind
    {
        get { return MonsterKindProperty.GetValue(); }
        set { MonsterKindProperty.SetValue(value); }
    }

    public Property<bool> IsMonsterBossProperty
    {
        get { return _privateIsMonsterBossProperty; }
    }

    public bool IsMonsterBoss
    {
        get { return IsMonsterBossProperty.GetValue(); }
        set { IsMonsterBossProperty.SetValue(value); }
    }

    public Property<bool> InfoBlockVisibleProperty
    {
        get { return _privateInfoBlockVisibleProperty; }
    }

    public bool InfoBlockVisible
    {
        get { return InfoBlockVisibleProperty.GetValue(); }
        set { InfoBlockVisibleProperty.SetValue(value); }
    }

    /// <summary>
    /// Copies the monster's dictionary entry and its pre-fight MonsterHealth into PanelData under
    /// string keys, then opens MonsterDetailsPanel with that data.
    /// </summary>
    public void DetailBtnClick()
    {
        var panelData = new PanelData();
        panelData.Set( "names", Monster.DictionaryInfo.Names);
        panelData.Set( "descriptions", Monster.DictionaryInfo.Descriptions);
        panelData.Set( "level", Monster.DictionaryInfo.Level);
        panelData.Set( "iconUrl", Monster.DictionaryInfo.PreviewUrl);
        panelData.Set("MonsterHealth", Monster.MonsterHealth);
        panelData.Set("MaxHealth", Monster.DictionaryInfo.MaxHealth);
        panelData.Set("Kind", Monster.DictionaryInfo.Kind);
        PanelManager.Instance.OpenPanel(typeof(MonsterDetailsPanel), panelData);
    }

    public void GotoMonsterClick()
    {
    }

    public void MonsterInfoBtnClick()
    {
        // While a request is pending, or when the block has no mail, a tap does nothing, so a
        // second tap while waiting sends no second request.
        if (_isInfoClicked || Mail == null)
        {
            return;
        }

        // Point.Z is compared with the player's current city kingdom. Hero and counselor monsters
        // in another kingdom get an alert and no request; other monsters continue to the request
        // even across kingdoms.
        if (CoreBase.Game.User.CurrentCity.KingdomId != Mail.User.Location.Point.Z)
        {
            if (Mail.User.Location.IsHeroMonster || Mail.User.Location.IsCounselorMonster)
            {
                PanelManager.OpenAlertDialog(
                    Language.Message.Attention,
                    Mail.User.Location.IsHeroMonster
                        ? Language.Message.InvaderInAnotherKingdomActionImpossible
                        : Language.Advisor.ActionCannotPerformedGhostAnotherKingdom, PanelManager.Back, Language.Common.Close);

                return;
            }
        }

        // The waiting overlay stays locked visible until MonsterLocationDataRecieved unlocks and
        // hides it.
        Ngui.gui.Waiting.IsVisibleLocked = true;
        Ngui.gui.Waiting.Visible = true;

        // Nothing is read back here. The answer is handled in MonsterLocationDataRecieved, which
        // acts only while the flag set next is true.
        CoreBase.Game.KingdomManager.GetLocationData(Mail.User.Location.Point.X, Mail.User.Location.Point.Y);
        _isInfoClicked = true;
    }

    /// <summary>
    /// Handles kingdom location updates only while this block has a pending info request, and then
    /// hides the waiting overlay.
    /// </summary>
    private void MonsterLocationDataRecieved(Data.KingdomsLocationData data)
    {
        if (!_isInfoClicked)
        {
            return;
        }

        Ngui.gui.Waiting.IsVisibleLocked = false;
        Ngui.gui.Waiting.Visible = false;

        // Searches the returned locations for a monster at the mail's X and Y. The first match
        // opens the world location dialog for that point and leaves _isInfoClicked set, for
        // PanelOpenedHandler to clear.
        for (int i = 0; i < data.Locations.Count; i++)
        {
            Data.LocationData location = data.Locations[i];

            if (location.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.Monster &&
                Mail.User.Location.Point.X == location.Point.X && Mail.User.Location.Point.Y == location.Point.Y)
            {
                PanelManager.ShowWorldLocationDialog(new Data.WorldLocationData(location.Point, location), location.Point);

                //закрытие момента открытия попапа на локе после открытия дилога локации
                PanelManager.Instance.PanelOpened += PanelOpenedHandler;

                return;
            }
        }

        // No monster was found at that point. In the player's own kingdom this is reported as the
        // monster having been killed; in another kingdom no alert is shown. Either way the flag is
        // cleared so the button works again.
        if (CoreBase.Game.User.CurrentCity.KingdomId == Mail.User.Location.Point.Z)
        {
            PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                Monster.Human.TextProvider.MonsterKilled, PanelManager.Back, Language.Common.Close);
        }

        _isInfoClicked = false;
    }

    /// <summary>
    /// Runs once: it unsubscribes on the first PanelOpened event, and it clears the pending flag
    /// only if the active panel at that moment is a WorldLocationDialog.
    /// </summary>
    private void PanelOpenedHandler(DynamicControl panel)
    {
        PanelManager.Instance.PanelOpened -= PanelOpenedHandler;

        if (PanelManager.Instance.ActivePanel is WorldLocationDialog)
        {
            _isInfoClicked = false;
        }
    } 

    /// <summary>
    /// Press start and press end switch the base block's ClickEffectEnable on and off for the
    /// length of a press.
    /// </summary>
    public void OnPressStart()
    {
        ClickEffectEnable = true;
    }

    public void OnPressEnd()
    {
        ClickEffectEnable = false;
    }


    /// <summary>
    /// Chooses the block's size from the same damage percentage that CreateControls computes, so
    /// the two must change together. Without monster, human or human data, the size controller's
    /// messageHeight is reset to 0 and the base size is used.
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
            if (Monster == null || Monster.Human == null || Monster.Human.HumanData == null)
            {
                if (_preferableSizeController != null)
                {
                    _preferableSizeController.SetParameter("messageHeight", 0);
                }

                return base.PreferableSize;
            }

            // Percent of MaxHealth dealt, rounded up. Damage beyond the monster's health before
            // the fight counts only up to that health: Damage 700 against MonsterHealth 500 uses
            // 500.
            double monsterLife = Monster.Damage > Monster.MonsterHealth
                ? Math.Ceiling(Monster.MonsterHealth/Monster.DictionaryInfo.MaxHealth*100)
                : Math.Ceiling(Monster.Damage/Monster.DictionaryInfo.MaxHealth*100);

            if (monsterLife > 100)
            {
                monsterLife = 100;
            }

            // Zero damage means the message is shown, so its measured height plus 120 goes to the
            // size controller and the base size applies.
            if (monsterLife == 0)
            {
                Bounds bound = NGUIMath.CalculateRelativeWidgetBounds(Find("Message"));
                _messageHeight = (int)bound.size.y;

                if (_preferableSizeController != null)
                {
                    _preferableSizeController.SetParameter("messageHeight", _messageHeight + 120);
                }

                return base.PreferableSize;
            }

            // With damage dealt, the height is fixed at BaseWidth wide: 632 when the human
            // received experience, 612 when not.
            if (Monster.Human.ReceiveXp > 0)
            {
                return new Point(BaseWidth, 632);
            }
            else
            {
                return new Point(BaseWidth, 612);
            }
        }
    }

    /// <summary>
    /// Width used by both fixed-height sizes; subclasses can override it.
    /// </summary>
    public virtual int BaseWidth
    {
        get { return 368; }
    }

    /// <summary>
    /// Position of the info block when damage was dealt; the zero-damage case uses (0, 40) instead.
    /// </summary>
    protected virtual Vector2 InfoBlockTopPoistion
    {
        get
        {
            return new Vector2(0.0f, 60.0f);
        }
    }

    /// <summary>
    /// Drops the location-update subscription added in CreateControls before base cleanup, so a
    /// cleaned block no longer reacts to kingdom updates.
    /// </summary>
    public override void Clean()
    {
        CoreBase.Server.Kingdom.KingdomLocationsUpdateEvent -= MonsterLocationDataRecieved;
        base.Clean();
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Monster, its DictionaryInfo and Mail are used without null checks from here on, so all
        // of them must be set before controls are created.
        Human = Monster.Human;

        IsLevelVisible = true;

        // Each CreateControls call adds one subscription, and Clean removes it.
        CoreBase.Server.Kingdom.KingdomLocationsUpdateEvent += MonsterLocationDataRecieved;

        ActionText = Language.ReportsMoreDetailed_Dialogs.Defended;
        // Uses the name for the current language, or an empty string when the dictionary has no
        // entry for that language.
        MonsterName = Monster.DictionaryInfo.Names.ContainsKey(LanguageInitializer.currentLang) ? Monster.DictionaryInfo.Names[LanguageInitializer.currentLang] : string.Empty;
        MonsterLevel = Monster.DictionaryInfo.Level;
        MonsterKind = (int)Monster.DictionaryInfo.Kind;
        // A level 7 monster of Normal kind counts as a boss. The level is shown only for Normal
        // monsters below level 7, so bosses and other kinds hide it; this overrides the earlier
        // true.
        IsMonsterBoss = MonsterLevel == 7 && Monster.DictionaryInfo.Kind == Braredex.Vikings.Server.API.Model.MonsterKind.Normal;
        IsLevelVisible = MonsterLevel < 7 && Monster.DictionaryInfo.Kind == Braredex.Vikings.Server.API.Model.MonsterKind.Normal;
        AdditionalMonsterIcon = DataHelper.GetAdditionalMonsterIcon(Mail.User.Location, Monster.DictionaryInfo);

        SetImage(IconProperty, Monster.DictionaryInfo.PreviewUrl);

        _isInfoClicked = false;

        // hpNow is the health left after this fight, clamped at 0. hpNowForProgressBar keeps the
        // health from before the fight.
        double hpNow = Monster.MonsterHealth - Monster.Damage;
        double hpNowForProgressBar = Monster.MonsterHealth;
        if (hpNow < 0)
        {
            hpNow = 0;
        }

        // Same damage percentage as in PreferableSize, capped at 100; a result of 0 means no
        // damage was dealt.
        double monsterLife = Monster.Damage > Monster.MonsterHealth
            ? Math.Ceiling(Monster.MonsterHealth/Monster.DictionaryInfo.MaxHealth*100)
            : Math.Ceiling(Monster.Damage/Monster.DictionaryInfo.MaxHealth*100);

        if (monsterLife > 100)
        {
            monsterLife = 100;
        }

        // No damage: the not-enough-skills message is shown and the info block moves to (0, 40).
        // With damage: no message, and the info block shows only if the monster survived (hpNow
        // not 0).
        if (monsterLife == 0)
        {
            ShowMessage = true;
            Message = Monster.Human.TextProvider.MonsterNotEnoughSkillsToHitMessage;

            InfoBlockVisible = true;
            InfoBlockPosition = new Vector2(0, 40);
        }
        else
        {
            ShowMessage = false;
            InfoBlockVisible = hpNow != 0;
            InfoBlockPosition = InfoBlockTopPoistion;
        }

        LifeLabel = Language.InvadersReport_Dialog.Life;
        // The minus sign goes before the damage percent only when some damage was dealt.
        string prefix = monsterLife > 0 ? "-" : string.Empty;
        // Remaining health and damage are formatted as percents of MaxHealth, rounded to two
        // places; a dead monster shows 0 remaining.
        LifeValue = hpNow > 0 ? string.Format(GetHpFormat(prefix), Math.Round(hpNow/Monster.DictionaryInfo.MaxHealth * 100,2), Math.Round(Monster.Damage/Monster.DictionaryInfo.MaxHealth*100,2))
                                  : string.Format(GetHpFormat(prefix), 0, Math.Round(Monster.Damage / Monster.DictionaryInfo.MaxHealth * 100, 2));

        // The two bar fractions are remaining health and health before the fight. MaxHealth 1000,
        // MonsterHealth 800 and Damage 300 give 0.5 and 0.8.
        ScrollValueFirst = (float)(hpNow / Monster.DictionaryInfo.MaxHealth);
        ScrollValueSecond = (float)(hpNowForProgressBar / Monster.DictionaryInfo.MaxHealth);
        // Coordinates are shown only while the monster is still alive.
        ShowLocationCoords = hpNow > 0;

        InfoBtnText = Language.Common.Info;
        
        // Win mails use the mail user's location. Fail mails use it only when that location is a
        // monster lair, and otherwise use the defender's location from MonsterFail. Other mail
        // types leave GotoMonsterText unchanged.
        switch (Mail.Type)
        {
            case MailType.Monster:
            case MailType.AutoMonster:
                    GotoMonsterText = MonsterCoordToUIString(Mail.User.Location.Point);
                break;
            case MailType.MonsterFail:
            case MailType.AutoMonsterFail:
                    GotoMonsterText = Mail.User != null && Mail.User.Location.IsMonsterLair
                        ? MonsterCoordToUIString(Mail.User.Location.Point)
                        : MonsterCoordToUIString(Mail.MonsterFail.Defender.User.Location.Point);
                break;
        }
    }

    protected virtual string MonsterCoordToUIString(Point point)
    {
        return Helper.CoordToUIString(point, false);
    }

    /// <summary>
    /// Builds the LifeValue format: {0} is the remaining-health percent and {1} the damage percent.
    /// Each goes through Helper.FormatPercent and is wrapped in NGUI color tags, with the prefix
    /// placed before {1} inside parentheses.
    /// </summary>
    protected virtual string GetHpFormat(string prefix)
    {
        return "[FFBD30]" + Helper.FormatPercent("{0}") + "[-][FE0025] (" + prefix + Helper.FormatPercent("{1}") + ")[-]";
    }
}
