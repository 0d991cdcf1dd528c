/*
 * Shows the opened competition as the user's kingdom against its opponent, with icons, "Name #id"
 * labels, rounded points and a split bar. CreateControls reads CompetitionOpened, decides which
 * side of InfoPair is the user's kingdom and stores both sides in two KingdomData values. It then
 * fills the bound properties from them, and the click handlers later reuse those ids to open the
 * location dialog. The press handlers turn a click effect on while a kingdom is held and off when
 * it is released.
 */
using System;
using UnityEngine;

public class KingdomsCompetitionPointsBlock : DynamicControl
{
    /// <summary>
    /// Null until CreateControls runs; the click handlers treat null as not yet built and return.
    /// </summary>
    private CompetitionData _competitionData;
    /// <summary>
    /// Display slot 1 is _myKingdom and slot 2 is _enemyKingdom, whichever side of InfoPair each
    /// came from.
    /// </summary>
    private KingdomData _myKingdom;
    private KingdomData _enemyKingdom;
    private readonly EZData.Property<Texture2D> _privateKingdomIcon1Property = new EZData.Property<Texture2D>();
    private readonly EZData.Property<Texture2D> _privateKingdomIcon2Property = new EZData.Property<Texture2D>();
    private readonly EZData.Property<string> _privateKingdomPoints1Property = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateKingdomPoints2Property = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateKingdomName1Property = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateKingdomName2Property = new EZData.Property<string>();
    private readonly EZData.Property<float> _privateScrollValueFirstProperty = new EZData.Property<float>();
    private readonly EZData.Property<float> _privateScrollValueSecondProperty = new EZData.Property<float>();
    /// <summary>
    /// Set to true on press start and false on press end for the matching kingdom slot.
    /// </summary>
    private readonly EZData.Property<bool> _privateClickEffectEnable1Property = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateClickEffectEnable2Property = new EZData.Property<bool>();
    

    public KingdomsCompetitionPointsBlock() : base("Competitions/Kingdom/KingdomsCompetitionPointsBlock")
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

    /// <summary>
    /// Opens the dialog for the user's kingdom, which is looked up without a presence check, as in
    /// CreateControls.
    /// </summary>
    public void KingdomClick1()
    {
        if (_competitionData == null)
        {
            return;
        }
        var kingdom = CoreBase.Game.KingdomManager.KingdomsById[_myKingdom.Id];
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

    public void KingdomClick2()
    {
        if (_competitionData == null)
        {
            return;
        }
        // The enemy id is checked here as it is in CreateControls, so a kingdom missing from
        // KingdomsById does nothing on click.
        if (!CoreBase.Game.KingdomManager.KingdomsById.ContainsKey(_enemyKingdom.Id))
        {
            return;
        }
        var kingdom = CoreBase.Game.KingdomManager.KingdomsById[_enemyKingdom.Id];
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
        // Assumes CompetitionOpened is set, since its InfoPair is read right away.
        _competitionData = CoreBase.Game.User.CompetitionOpened;

        // By default the user's kingdom is side 2 of the pair and the opponent is side 1; the
        // check below swaps them when side 1 is the user's.
        _myKingdom = new KingdomData
        {
            Id = _competitionData.InfoPair.KingdomId2,
            Points = _competitionData.InfoPair.KingdomPoints2
        };
        _enemyKingdom = new KingdomData
        {
            Id = _competitionData.InfoPair.KingdomId1,
            Points = _competitionData.InfoPair.KingdomPoints1
        };

        // The user's kingdom is the current city's KingdomId, or the city phantom's Point.Z when a
        // phantom exists. Example: with InfoPair ids 7 and 9 and the user in 7, slot 1 becomes 7
        // and slot 2 becomes 9. With the user in 9, or in any other kingdom, slot 1 stays 9.
        if ((CoreBase.Game.User.CurrentCity.CityPhantom == null && _competitionData.InfoPair.KingdomId1 == CoreBase.Game.User.CurrentCity.KingdomId) || 
                (CoreBase.Game.User.CurrentCity.CityPhantom != null && _competitionData.InfoPair.KingdomId1 == CoreBase.Game.User.CurrentCity.CityPhantom.Point.Z))
        {
            // KingdomData is a struct held in fields, so these assignments change the stored
            // fields in place.
            _myKingdom.Id = _competitionData.InfoPair.KingdomId1;
            _myKingdom.Points = _competitionData.InfoPair.KingdomPoints1;
            _enemyKingdom.Id = _competitionData.InfoPair.KingdomId2;
            _enemyKingdom.Points = _competitionData.InfoPair.KingdomPoints2;
        }

        SetImage(KingdomIcon1Property, DataHelper.GetWonderById(CoreBase.Game.KingdomManager.KingdomsById[_myKingdom.Id].WonderType).WonderMapIcon, false);

        KingdomName1 = string.Format("{0} #{1}", CoreBase.Game.KingdomManager.KingdomsById[_myKingdom.Id].Name, _myKingdom.Id);
        
        // The opponent may be absent from KingdomsById. In that case its icon and name keep their
        // earlier values, but its points are still shown.
        if (CoreBase.Game.KingdomManager.KingdomsById.ContainsKey(_enemyKingdom.Id))
        {
            SetImage(KingdomIcon2Property, DataHelper.GetWonderById(CoreBase.Game.KingdomManager.KingdomsById[_enemyKingdom.Id].WonderType).WonderMapIcon, false);
            KingdomName2 = string.Format("{0} #{1}", CoreBase.Game.KingdomManager.KingdomsById[_enemyKingdom.Id].Name, _enemyKingdom.Id);
      
        }

        KingdomPoints1 = Helper.FormatNumberWithSeparator(Math.Round(_myKingdom.Points), ",", false);
        KingdomPoints2 = Helper.FormatNumberWithSeparator(Math.Round(_enemyKingdom.Points), ",", false);

        // The bar value is the user's share rounded to two decimals: 1200 and 800 give 0.6, and a
        // zero sum gives 0.5 instead of a division by zero. ScrollValueSecond is fixed at 1.0.
        var sum = _myKingdom.Points + _enemyKingdom.Points;
        ScrollValueSecond = 1.0f;
        if (sum > 0)
        {
            var value = Math.Round(_myKingdom.Points / sum, 2);
            SetScrollsValue((float)value);
        }
        else
            SetScrollsValue(0.5f);
    }
    
    /// <summary>
    /// Virtual hook for the bar value. This version only writes ScrollValueFirst, so an override
    /// decides whether that still happens.
    /// </summary>
    protected virtual void SetScrollsValue(float value)
    {
        ScrollValueFirst = value;
    }

    /// <summary>
    /// Holds the id and points for one side. As a struct, each copy of it is independent of the
    /// others.
    /// </summary>
    private struct KingdomData
    {
        public int Id;
        public double Points;
    }
}
