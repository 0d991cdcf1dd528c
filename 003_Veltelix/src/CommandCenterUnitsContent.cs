/*
 * Shows a city's unit counts in two sorted blocks inside a scroll. The first holds the player's
 * own forces, counting units at home plus those in outgoing assault marches. The second holds the
 * reinforcements received, summed by fraction and unit. Subclasses supply only the spacing,
 * through the four abstract hooks that CreateControls calls between the fixed controls. After
 * building, it subscribes to unit, march queue and defence changes; each handler rebuilds the
 * matching list and passes it to its block again, and Clean removes the same three subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public abstract class CommandCenterUnitsContent : DynamicControl
{
    protected Scroll _scroll;

    /// <summary>
    /// The change handlers call SetUnits on these, so they rely on CreateControls having created
    /// them first.
    /// </summary>
    private CommandCenterUnitsBlock _myArmy;
    private CommandCenterUnitsBlock _defenceArmy;

    protected abstract void TopSpacing();
    protected abstract void TabDescriptionSpacing();
    protected abstract void UnitsSpacing(DynamicControl control);
    protected abstract void BottomSpacing();

    protected CommandCenterUnitsContent() : base("EmptyControlWithBackground")
    {
        IsFlexibleWidth = IsFlexibleHeight = true;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        
        TopSpacing();
        AddChild(IoCSetup.Resolve<CommandCenterTabDescriptionControl>(Language.CommandCenter_Dialog.HereIsCompleteInformationOnNumberOfForcesInYourCityTakingIntoAccountReceivedReinforcements, CommandCenterTabDescriptionControl.Sections.Units));
        TabDescriptionSpacing();
        
        _scroll = AddChild<Scroll>();
        BottomSpacing();
        
        var units = GetMyUnits();
        // Orders rows by ascending numeric unit id; for example, ids 7, 2, 5 become 2, 5, 7.
        units.Sort((u1, u2) => (int)u1.Id - (int)u2.Id);
        _myArmy = IoCSetup.Resolve<CommandCenterUnitsBlock>(Language.CommandCenter_Dialog.YourForces, true, true, true);
        _myArmy.SetUnits(units);
        _scroll.AddChild(_myArmy);
        
        UnitsSpacing(_scroll);
        
        units = GetDefendUnits();
        units.Sort((u1, u2) => (int)u1.Id - (int)u2.Id);
        _defenceArmy = IoCSetup.Resolve<CommandCenterUnitsBlock>(Language.CommandCenter_Dialog.ReceivedReinforcements, true, false, false);
        _defenceArmy.SetUnits(units);
        _scroll.AddChild(_defenceArmy);
        
        CoreBase.Game.UnitsManager.Changed += UnitsChangedHandler;
        CoreBase.Game.MarchManager.QueueChanged += MarchQueueChangedHandler;
        CoreBase.Game.MarchManager.DefenceChanged += DefenceChangedHandler;
    }

    /// <summary>
    /// Ignores its arguments and rebuilds the whole own-forces list, which includes units in
    /// outgoing assault marches.
    /// </summary>
    private void MarchQueueChangedHandler(UpdateTypes v1, int v2, List<string> v3)
    {
        var units = GetMyUnits();
        units.Sort((u1, u2) => (int)u1.Id - (int)u2.Id);
        _myArmy.SetUnits(units);
    }

    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.UnitsManager.Changed -= UnitsChangedHandler;
        CoreBase.Game.MarchManager.QueueChanged -= MarchQueueChangedHandler;
        CoreBase.Game.MarchManager.DefenceChanged -= DefenceChangedHandler;
    }

    private void UnitsChangedHandler(UpdateTypes v1, int v2, List<UnitId> v3)
    {
        var units = GetMyUnits();
        units.Sort((u1, u2) => (int)u1.Id - (int)u2.Id);
        _myArmy.SetUnits(units);
    }

    /// <summary>
    /// Only the reinforcements block depends on defence marches, so only that block is rebuilt.
    /// </summary>
    private void DefenceChangedHandler(UpdateTypes v1, int v2, List<string> v3)
    {
        var units = GetDefendUnits();
        units.Sort((u1, u2) => (int)u1.Id - (int)u2.Id);
        _defenceArmy.SetUnits(units);
    }

    private List<ArmyBaseBlock.UnitData> GetMyUnits()
    {
        var units = new List<ArmyBaseBlock.UnitData>();
        foreach (var o in CoreBase.Game.Dictionary.Units)
        {
            var unitInfo = o.Key;
            // The home count comes from GetUnitById with 0, or is 0 when that returns null, and
            // units in outgoing assaults are added to it; for example, 30 at home and 20
            // assaulting gives 50. Unit types with a total of 0 get no row.
            var count = (DataHelper.GetUnitById(unitInfo, 0)==null ? 0 : DataHelper.GetUnitById(unitInfo, 0).Count) + GetUnitInAssault(unitInfo);
            if (count > 0)
                units.Add(new ArmyBaseBlock.UnitData { Id = unitInfo, Count = count, Fraction = CoreBase.Game.User.Fraction });
        }
        return units;
    }

    private List<ArmyBaseBlock.UnitData> GetDefendUnits()
    {
        var units = new Dictionary<int, ArmyBaseBlock.UnitData>();
        foreach (var item in Data.City.DefenceMarch)
        {
            foreach (var item2 in item.Value.Units)
            {
                // Groups by fraction and unit id, so the same unit from several marches of one
                // fraction sums into one row; for example, fraction 2 and unit 5 give key 205, and
                // marches with 10 and 15 survivors give a count of 25.
                var key = item2.Fraction * 100 + (int)item2.Id;
                if (!units.ContainsKey(key))
                    units[key] = new ArmyBaseBlock.UnitData { Id = item2.Id, Count = 0, Fraction = item2.Fraction };
                
                units[key].Count += item2.Survived;                
            }
        }
        
        // Copies each grouped entry into a new UnitData in the dictionary's enumeration order;
        // CreateControls and DefenceChangedHandler sort the result afterwards.
        var result = new List<ArmyBaseBlock.UnitData>();
        foreach (var item in units)
            result.Add(new ArmyBaseBlock.UnitData { Id = item.Value.Id, Count = item.Value.Count, Fraction = item.Value.Fraction });

        return result;
    }
    
    /// <summary>
    /// Returns the sum of Total over every outgoing assault march that lists this unit. It returns 0
    /// when Data is null or no such march exists.
    /// </summary>
    public long GetUnitInAssault(UnitId unitId)
    {
        if(Data == null)
            return 0;
        
        long count = 0;
        var city = DataHelper.GetCity(Data.CityId);
        foreach(var item in city.March)
        {
            // Marches of any other type, or with any direction other than Outgoing, add nothing to
            // the count.
            if(item.Value.Type == MarchType.AssaultCreator && item.Value.Direction == MarchDirection.Outgoing)
            {
                foreach(var item2 in item.Value.UnitList)
                {
                    if(item2.Id == unitId)
                        count += item2.Total;
                }
            }
        }
        return count;
    }
}
