/*
 * Shows the user's kingdom against its opponent using the two entries of
 * CompetitionRating.OwnKingdomsPair, with icons, "Name #id" labels, fixed descriptions, rounded
 * points and a split bar. CreateControls picks which entry is the user's and stores its index in
 * _myId; the other entry serves as the opponent, and the click handlers reuse that index later.
 * Slot 1 takes KingdomId1 and KingdomPoints1 of the user's entry, and slot 2 takes KingdomId2 and
 * KingdomPoints2 of the other entry.
 */
using System;
using UnityEngine;

public class KingdomsCompetitionRatingInfoBlock : DynamicControl
{
    /// <summary>
    /// Null until CreateControls runs, which makes the click handlers return early.
    /// </summary>
    private CompetitionData _competitionData;
    /// <summary>
    /// Index into OwnKingdomsPair, 0 or 1, and not a kingdom id; the opponent's entry is at 1 -
    /// _myId.
    /// </summary>
    private int _myId;
    private readonly EZData.Property<Texture2D> _privateKingdomIcon1Property = new EZData.Property<Texture2D>();
    private readonly EZData.Property<Texture2D> _privateKingdomIcon2Property = new EZData.Property<Texture2D>();
    private readonly EZData.Property<string> _privateKingdomPoints1Property = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateKingdomPoints2Property = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateKingdomName1Property = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateKingdomDescription1Property = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateKingdomName2Property = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateKingdomDescription2Property = new EZData.Property<string>();
    /// <summary>
    /// Press feedback flags, true while the matching kingdom is held.
    /// </summary>
    private readonly EZData.Property<bool> _privateClickEffectEnable1Property = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateClickEffectEnable2Property = new EZData.Property<bool>();
    private readonly EZData.Property<float> _privateScrollValueFirstProperty = new EZData.Property<float>();
    private readonly EZData.Property<float> _privateScrollValueSecondProperty = new EZData.Property<float>();

    public KingdomsCompetitionRatingInfoBlock() : base("Competitions/Kingdom/KingdomsCompetitionRatingInfoBlock")
    {
    }
    
    public EZData.Property<Texture2D> KingdomIcon1Property
    {
        get
        {
            return this._privateKingdomIcon1Property;
        }
    }

    public Texture2D KingdomIcon1
    {
        get
        {
            return this.KingdomIcon1Property.GetValue();
        }
        set
        {
            this.KingdomIcon1Property.SetValue(value);
        }
    }

    public EZData.Property<Texture2D> KingdomIcon2Property
    {
        get
        {
            return this._privateKingdomIcon2Property;
        }
    }

    public Texture2D KingdomIcon2
    {
        get
        {
            return this.KingdomIcon2Property.GetValue();
        }
        set
        {
            this.KingdomIcon2Property.SetValue(value);
        }
    }

    public EZData.Property<string> KingdomPoints1Property
    {
        get
        {
            return this._privateKingdomPoints1Property;
        }
    }

    public string KingdomPoints1
    {
        get
        {
            return this.KingdomPoints1Property.GetValue();
        }
        set
        {
            this.KingdomPoints1Property.SetValue(value);
        }
    }

    public EZData.Property<string> KingdomPoints2Property
    {
        get
        {
            return this._privateKingdomPoints2Property;
        }
    }

    public string KingdomPoints2
    {
        get
        {
            return this.KingdomPoints2Property.GetValue();
        }
        set
        {
            this.KingdomPoints2Property.SetValue(value);
        }
    }

    public EZData.Property<string> KingdomName1Property
    {
        get
        {
            return this._privateKingdomName1Property;
        }
    }

    public string KingdomName1
    {
        get
        {
            return this.KingdomName1Property.GetValue();
        }
        set
        {
            this.KingdomName1Property.SetValue(value);
        }
    }

    public EZData.Property<string> KingdomDescription1Property
    {
        get
        {
            return this._privateKingdomDescription1Property;
        }
    }

    public string KingdomDescription1
    {
        get
        {
            return this.KingdomDescription1Property.GetValue();
        }
        set
        {
            this.KingdomDescription1Property.SetValue(value);
        }
    }

    public EZData.Property<string> KingdomName2Property
    {
        get
        {
            return this._privateKingdomName2Property;
        }
    }

    public string KingdomName2
    {
        get
        {
            return this.KingdomName2Property.GetValue();
        }
        set
        {
            this.KingdomName2Property.SetValue(value);
        }
    }

    public EZData.Property<string> KingdomDescription2Property
    {
        get
        {
            return this._privateKingdomDescription2Property;
        }
    }

    public string KingdomDescription2
    {
        get
        {
            return this.KingdomDescription2Property.GetValue();
        }
        set
        {
            this.KingdomDescription2Property.SetValue(value);
        }
    }

    public EZData.Property<bool> ClickEffectEnable1Property
    {
        get
        {
            return this._privateClickEffectEnable1Property;
        }
    }

    public bool ClickEffectEnable1
    {
        get
        {
            return this.ClickEffectEnable1Property.GetValue();
        }
        set
        {
            this.ClickEffectEnable1Property.SetValue(value);
        }
    }

    public EZData.Property<bool> ClickEffectEnable2Property
    {
        get
        {
            return this._privateClickEffectEnable2Property;
        }
    }

    public bool ClickEffectEnable2
    {
        get
        {
            return this.ClickEffectEnable2Property.GetValue();
        }
        set
        {
            this.ClickEffectEnable2Property.SetValue(value);
        }
    }

    public EZData.Property<float> ScrollValueFirstProperty
    {
        get
        {
            return this._privateScrollValueFirstProperty;
        }
    }

    public float ScrollValueFirst
    {
        get
        {
            return this.ScrollValueFirstProperty.GetValue();
        }
        set
        {
            this.ScrollValueFirstProperty.SetValue(value);
        }
    }

    public EZData.Property<float> ScrollValueSecondProperty
    {
        get
        {
            return this._privateScrollValueSecondProperty;
        }
    }

    public float ScrollValueSecond
    {
        get
        {
            return this.ScrollValueSecondProperty.GetValue();
        }
        set
        {
            this.ScrollValueSecondProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Uses KingdomId1 of the user's entry, the same kingdom shown in slot 1.
    /// </summary>
    public void KingdomClick1()
    {
        if (_competitionData == null) return;
        var kingdom = CoreBase.Game.KingdomManager.KingdomsById[_competitionData.OwnKingdomsPair[_myId].KingdomId1];
        PanelManager.ShowKingdomLocationDialog(kingdom);
    }

    public void OnPressStart1()
    {
        ClickEffectEnable1 = true;
    }

    public void OnPressEnd1()
    {
        ClickEffectEnable1 = false;

    }

    /// <summary>
    /// Uses KingdomId2 of the opponent's entry, the same kingdom shown in slot 2.
    /// </summary>
    public void KingdomClick2()
    {
        if (_competitionData == null) return;
        var kingdom = CoreBase.Game.KingdomManager.KingdomsById[_competitionData.OwnKingdomsPair[1 - _myId].KingdomId2];
        PanelManager.ShowKingdomLocationDialog(kingdom);
    }

    public void OnPressStart2()
    {
        ClickEffectEnable2 = true;
    }

    public void OnPressEnd2()
    {
        ClickEffectEnable2 = false;

    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // OwnKingdomsPair needs at least two entries, since indices 0 and 1 are both read below.
        _competitionData = CoreBase.Game.User.CompetitionRating;
        // Entry 1 is the user's by default. It becomes entry 0 only when entry 0's KingdomId1
        // matches the user's kingdom, taken from the current city or, when a phantom exists, from
        // the phantom's Point.Z. Example: if entry 0 has KingdomId1 4 and the user is in 4, _myId
        // is 0 and the opponent comes from entry 1; with the user in 6, _myId stays 1.
        _myId = 1;
        if ((CoreBase.Game.User.CurrentCity.CityPhantom == null && _competitionData.OwnKingdomsPair[0].KingdomId1 == CoreBase.Game.User.CurrentCity.KingdomId) ||
            (CoreBase.Game.User.CurrentCity.CityPhantom != null && _competitionData.OwnKingdomsPair[0].KingdomId1 == CoreBase.Game.User.CurrentCity.CityPhantom.Point.Z))
        {
            _myId = 0;
        }
        
        var myPair = _competitionData.OwnKingdomsPair[_myId];
        var enemyPair = _competitionData.OwnKingdomsPair[1 - _myId];

        SetImage(KingdomIcon1Property, DataHelper.GetWonderById(CoreBase.Game.KingdomManager.KingdomsById[myPair.KingdomId1].WonderType).WonderMapIcon, false);
        // The opponent may be missing from KingdomsById. In that case icon 2 keeps its earlier
        // value and KingdomName2 below becomes an empty string, while the user's kingdom is looked
        // up without a check.
        if (CoreBase.Game.KingdomManager.KingdomsById.ContainsKey(enemyPair.KingdomId2))
        {
            SetImage(KingdomIcon2Property, DataHelper.GetWonderById(CoreBase.Game.KingdomManager.KingdomsById[enemyPair.KingdomId2].WonderType).WonderMapIcon, false);
        }

        KingdomPoints1 = Helper.FormatNumberWithSeparator(Math.Round(myPair.KingdomPoints1), ",", false);
        KingdomPoints2 = Helper.FormatNumberWithSeparator(Math.Round(enemyPair.KingdomPoints2), ",", false);

        // The bar compares myPair.KingdomPoints1 with enemyPair.KingdomPoints2, one value from
        // each entry. With 450 and 150 the value is 0.75, and a zero sum gives 0.5.
        var sum = myPair.KingdomPoints1 + enemyPair.KingdomPoints2;
        ScrollValueSecond = 1.0f;
        if (sum > 0)
        {
            var value = Math.Round(myPair.KingdomPoints1 / sum, 2);
            SetScrollsValue((float)value);
        }
        else
            SetScrollsValue(0.5f);

        KingdomName1 = string.Format("{0} #{1}", CoreBase.Game.KingdomManager.KingdomsById[myPair.KingdomId1].Name, myPair.KingdomId1);

        KingdomName2 = CoreBase.Game.KingdomManager.KingdomsById.ContainsKey(enemyPair.KingdomId2)
            ? string.Format("{0} #{1}", CoreBase.Game.KingdomManager.KingdomsById[enemyPair.KingdomId2].Name, enemyPair.KingdomId2)
            : string.Empty;

        // The descriptions are fixed language strings, not values from the competition data.
        KingdomDescription1 = Language.KingdomsWar.YourKingdom;
        
        KingdomDescription2 = Language.KingdomsWar.OpponentKingdom;
    }
    
    /// <summary>
    /// Virtual hook for the bar value. Here it only sets ScrollValueFirst, and the caller has
    /// already set ScrollValueSecond to 1.0.
    /// </summary>
    protected virtual void SetScrollsValue(float value)
    {
        ScrollValueFirst = value;
    }
}
