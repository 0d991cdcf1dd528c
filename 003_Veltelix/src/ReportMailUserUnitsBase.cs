/*
 * Builds the unit grid for one side of a battle, loot or reinforcement mail report. AddUnits picks
 * the rows in one of two ways. It takes the side's full list from AllUnits, or it takes the mail's
 * own party list and merges in units from reinforce or attacker parties. It then filters the rows
 * by battle type, sums Total and Lost into _total and _lost, and lays the item controls out in
 * rows of _lineCount. CreateControls resets the sums, runs AddUnits, then hands the counts to the
 * UpdateTexts and AddEmptyUnits hooks that subclasses fill in.
 */
using System;
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ReportMailUserUnitsBase : ReportMailBattlePartyBlock{
	/// <summary>
	/// Maximum number of unit items per row; a new row starts once this many have been added.
	/// </summary>
	protected readonly int _lineCount;
	
	/// <summary>
	/// Running sums over all shown rows, filled by AddUnits and reset by CreateControls before each
	/// build.
	/// </summary>
	protected long _lost;
	
	protected long _total;
	
	protected bool _unitViewIsSimple;
	
	protected List<BattleUnitData> _units;
	private readonly Property<string>_privateLostTextProperty = new Property<string>();
	public ReportMailUserUnitsBase(bool attacker, string prefabName, int lineCount = 3, bool unitViewIsSimple = true):base(attacker, prefabName){
		_lineCount = lineCount;
		_unitViewIsSimple = unitViewIsSimple;
	}
	private readonly Property<int>_privateUnitsTypesCountProperty = new Property<int>();
	/// <summary>
	/// When false, rows whose Lost equals Total are left out of the grid.
	/// </summary>
	protected bool _countDiedUnits = true;
	public Property<string>LostTextProperty{
		get{
			return _privateLostTextProperty;
		}
	}
	public string LostText{
		get{
			return LostTextProperty.GetValue();
		}
		set{
			LostTextProperty.SetValue(value);
		}
	}
	public Property<int>UnitsTypesCountProperty{
		get{
			return _privateUnitsTypesCountProperty;
		}
	}
	public int UnitsTypesCount{
		get{
			return UnitsTypesCountProperty.GetValue();
		}
		set{
			UnitsTypesCountProperty.SetValue(value);
		}
	}
	public override Transform ContentTransform{
		get{
			return Find("childs");
		}
	}
	/// <summary>
	/// Reinforcement parties are merged only on the defender side, and only if the battle has at
	/// least one reinforce party.
	/// </summary>
	public bool ShowReinforces{
		get{
			return Battle !=null && Battle.Reinforces.Count >0 && !_attacker;
		}
	}
	/// <summary>
	/// Extra attacker parties are merged only on the attacker side of WallFightHelp, Siege and
	/// DefenseFightHelp battles with a non-empty Attackers list.
	/// </summary>
	public bool ShowAttackers{
		get{
			return Battle !=null && ((Battle.Type ==BattleMailType.WallFightHelp && _attacker && Battle.Attackers !=null && Battle.Attackers.Count >0)||(Battle.Type ==BattleMailType.Siege && _attacker && Battle.Attackers !=null && Battle.Attackers.Count >0)||(Battle.Type ==BattleMailType.DefenseFightHelp && _attacker && Battle.Attackers !=null && Battle.Attackers.Count >0));
		}
	}
	/// <summary>
	/// Returns the side's complete unit list when the battle flags it as present, else null; null
	/// tells AddUnits and PreferableSize to assemble the list from parties instead.
	/// </summary>
	protected List<BattleUnitData> AllUnits{
		get{
			if(Battle ==null){
				return null;
			}
			List<BattleUnitData> list =null;
			if(_attacker){
				if(Battle.HasAllAttackersUnits){
					list = Battle.AllAttackersUnits;
				}
			}
			else if(Battle.HasAllDefendersUnits){
				list = Battle.AllDefendersUnits;
			}
			return list;
		}
	}
	/// <summary>
	/// Returns the number of unit items added. Rows from a complete list are shown as they are.
	/// Otherwise the party list is copied and extended, and mergeParties makes each row also absorb
	/// the matching units of every extra party.
	/// </summary>
	private int AddUnits(){
		_units = AllUnits;
		int lineItems =0;
		HorizontalLayout horizontalLayout = CreateLine();
		int addedCount =0;
		BattleMailData battle = Battle;
		bool mergeParties =true;
		// Maps Fraction*100+Id to the index of the party whose unit was appended to _units; for
		// example Fraction 2 and Id 7 give key 207.
		Dictionary<int, int>addedParties =new Dictionary<int, int>();
		if(_units !=null){
			UnitsTypesCount = _units.Count;
			SortUnits();
			mergeParties =false;
		}
		else{
			List<BattleUnitData> units = GetUnits();
			_units =new List<BattleUnitData>();
			if(units !=null){
				foreach(BattleUnitData partyUnit in units){
					_units.Add(partyUnit);
				}
			}
			if(ShowReinforces){
				addedParties = AddReinforceUnits(_units);
			}
			else if(ShowAttackers){
				addedParties = AddAttackerReinforcesUnits(_units);
			}
			UnitsTypesCount = _units.Count;
			SortUnits();
		}
		foreach(BattleUnitData unit in _units){
			// Skips rows with zero Total, and fully lost rows when _countDiedUnits is false.
			if(unit.Total ==0 || (!_countDiedUnits &&unit.Total ==unit.Lost)){
				continue;
			}
			// On the defender side, Linked and FirstFight show only machines, while Assault,
			// Siege, WallFightHelp and DefenseFightHelp hide them.
			if(battle !=null && !_attacker){
				if((battle.Type ==BattleMailType.Linked || battle.Type ==BattleMailType.FirstFight) && unit.Unit.Type !=UnitType.Machine){
					continue;
				}
				if((battle.Type ==BattleMailType.Assault || battle.Type ==BattleMailType.Siege) && unit.Unit.Type ==UnitType.Machine){
					continue;
				}
				if(battle.Type ==BattleMailType.WallFightHelp && unit.Unit.Type ==UnitType.Machine){
					continue;
				}
				if(battle.Type ==BattleMailType.DefenseFightHelp && unit.Unit.Type ==UnitType.Machine){
					continue;
				}
			}
			long unitTotal =0;
			long unitLost =0;
			if(unit !=null){
				if(unit.Total ==0 && unit.Lost ==0){
					continue;
				}
				_total +=unit.Total;
				_lost +=unit.Lost;
				unitTotal +=unit.Total;
				unitLost +=unit.Lost;
				// From each extra party, adds the first unit with the same Id and Fraction, except
				// from the party the row was appended from, whose amounts were already counted
				// above. Example: a unit appended from party 0 that also appears in party 1 gets
				// party 1's amounts added, while a unit from the mail's own party gets every
				// party's amounts.
				if(mergeParties){
					if(ShowReinforces){
						for(int i =0; i < battle.Reinforces.Count; i++){
							foreach(BattleUnitData reinforceUnit in battle.Reinforces[i].Units.List){
								int key =reinforceUnit.Fraction *100 +(int)reinforceUnit.Id;
								if(unit.Id ==reinforceUnit.Id && unit.Fraction ==reinforceUnit.Fraction && (!addedParties.ContainsKey(key) || addedParties[key]!= i)){
									_total +=reinforceUnit.Total;
									_lost +=reinforceUnit.Lost;
									unitTotal +=reinforceUnit.Total;
									unitLost +=reinforceUnit.Lost;
									break;
								}
							}
						}
					}
					else if(ShowAttackers){
						for(int j =0; j < battle.Attackers.Count; j++){
							foreach(BattleUnitData attackerUnit in battle.Attackers[j].Units.List){
								int key =attackerUnit.Fraction *100 +(int)attackerUnit.Id;
								if(unit.Id ==attackerUnit.Id && unit.Fraction ==attackerUnit.Fraction && (!addedParties.ContainsKey(key) || addedParties[key]!= j)){
									_total +=attackerUnit.Total;
									_lost +=attackerUnit.Lost;
									unitTotal +=attackerUnit.Total;
									unitLost +=attackerUnit.Lost;
									break;
								}
							}
						}
					}
				}
			}
			// Opens a new row when the current one already holds _lineCount items.
			if(lineItems >=_lineCount){
				horizontalLayout = CreateLine();
				lineItems = 0;
			}
			// The last matching source wins: a Loot mail overrides the battle check, and a
			// Reinforce mail marks every unit as the player's.
			bool isMyUnit =false;
			if(battle !=null){
				isMyUnit = _attacker ? (battle.Attacker.User.Id ==CoreBase.Game.User.Id): (battle.Defender.User.Id ==CoreBase.Game.User.Id);
			}
			if(Loot !=null){
				isMyUnit = (_attacker && Loot.Attacker.User.Id ==CoreBase.Game.User.Id);
			}
			if(Reinforce !=null){
				isMyUnit =true;
			}
			horizontalLayout.AddChild<DynamicControl>(CreateUnitItem(unit, unitTotal, unitLost, isMyUnit),-1);
			lineItems++;
			addedCount++;
		}
		// Passes the fill of the current row so a subclass can pad it.
		AddEmptyUnits(addedCount, lineItems, horizontalLayout);
		return addedCount;
	}
	/// <summary>
	/// Resolves the item control through IoCSetup, passing the row's merged totals rather than the
	/// unit's own.
	/// </summary>
	protected virtual DynamicControl CreateUnitItem(BattleUnitData unit, long unitTotal, long unitLost, bool isMyUnit){
		return IoCSetup.Resolve<ReportMailUserUnitsItem>(new object[]{unit, _attacker, _unitViewIsSimple, unitTotal, unitLost, isMyUnit});
	}
	/// <summary>
	/// Totals are zeroed before AddUnits because AddUnits only adds to them.
	/// </summary>
	protected override void CreateControls(){
		base.CreateControls();
		_layoutType =LayoutType.Vertical;
		_total = 0L;
		_lost = 0L;
		int unitsCount = AddUnits();
		UpdateTexts(unitsCount, _lost, _total);
		Update();
	}
	/// <summary>
	/// Returns the units of the mail's own side: the party for alliance and battle mails, the
	/// sender for reinforcements and the attacker for loot; unknown types log a warning and return
	/// null.
	/// </summary>
	protected virtual List<BattleUnitData> GetUnits(){
		if(Mail.IsAlliance){
			return Party.Units.List;
		}
		switch(Mail.Type){
		case MailType.Battle:
			return Party.Units.List;
		case MailType.Reinforce:
			return Mail.Reinforce.Sender.Units.List;
		case MailType.Loot:
			return Mail.Loot.Attacker.Units.List;
		default:
			CoreBase.LogWarning("Unknown mail type "+ Mail.Type);
			return null;
		}
	}
	/// <summary>
	/// Appends each reinforce unit with non-zero Total whose Id and Fraction are not yet in units,
	/// applying the Linked/FirstFight and Assault/Siege machine filter. Returns key-to-party-index
	/// for the appended ones. A unit met again in a later party is not appended, so the map keeps
	/// the first party's index.
	/// </summary>
	protected Dictionary<int, int>AddReinforceUnits(List<BattleUnitData> units){
		Dictionary <int ,int >result = new Dictionary <int ,int >();
		var battle = Battle;
		if(battle ==null)
		{
			return result;
		}
		int party =0;
		foreach(var battlePartyData in battle.Reinforces ) 
		{
			foreach(var battleUnitData in battlePartyData.Units.List)
			{
				if((battle.Type ==BattleMailType.Linked || battle.Type ==BattleMailType.FirstFight) && (battleUnitData.Unit.Type !=UnitType.Machine))
				{
					continue;
				}
				if((battle.Type ==BattleMailType.Assault || battle.Type ==BattleMailType.Siege) && (battleUnitData.Unit.Type ==UnitType.Machine))
				{
					continue;
				}
				bool notExist =true;
				foreach(var u in units)
				{
					if(battleUnitData.Id ==u.Id && battleUnitData.Fraction ==u.Fraction)
					{
						notExist =false;
						break;
					}
				}
				if(notExist &&battleUnitData.Total !=0)
				{
					int id =battleUnitData.Fraction *100+(int)battleUnitData.Id;
					result[id]= party;
					units.Add(battleUnitData);
				}
			}
			party++;	
		}
		return result;
	}
	/// <summary>
	/// Works like AddReinforceUnits over Battle.Attackers, but skips machines for every battle
	/// type; it reads Battle without a null check, so it relies on ShowAttackers having been true.
	/// </summary>
	protected Dictionary<int, int>AddAttackerReinforcesUnits(List<BattleUnitData> units){
		Dictionary<int, int>result =new Dictionary<int, int>();
		int party =0;
		for(int i =0; i < Battle.Attackers.Count; i++){
			BattlePartyData battlePartyData = Battle.Attackers[i];
			foreach(BattleUnitData battleUnitData in battlePartyData.Units.List){
				if(battleUnitData.Unit.Type ==UnitType.Machine){
					continue;
				}
				bool notExist =true;
				foreach(BattleUnitData u in units){
					if(battleUnitData.Id ==u.Id && battleUnitData.Fraction ==u.Fraction){
						notExist =false;
						break;
					}
				}
				if(notExist && battleUnitData.Total !=0){
					int id =battleUnitData.Fraction *100 +(int)battleUnitData.Id;
					result[id]= party;
					units.Add(battleUnitData);
				}
			}
			party++;
		}
		return result;
	}
	/// <summary>
	/// Leaves _units ordered by ascending Id.
	/// </summary>
	protected virtual void SortUnits(){
		_units.Sort(delegate(BattleUnitData it1, BattleUnitData it2)
		{
			return it1.Lost.CompareTo(it2.Lost);
		});
		_units.Sort(delegate(BattleUnitData it1, BattleUnitData it2)
		{
			return it1.Id.CompareTo(it2.Id);
		});
	}
	/// <summary>
	/// Hook for subclasses; receives the item count and the summed losses after the grid is built.
	/// </summary>
	protected virtual void UpdateTexts(long unitsCount, long lost, long total){
	}
	/// <summary>
	/// Hook for padding the last row; unitsCount is the number of items added and added is how many
	/// sit in the current row.
	/// </summary>
	protected virtual void AddEmptyUnits(int unitsCount, int added, HorizontalLayout layout){
	}
	/// <summary>
	/// Adds a new centred row as a child of this block and returns it so items can be placed in it.
	/// </summary>
	protected HorizontalLayout CreateLine(){
		HorizontalLayout horizontalLayout =new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl");
		AddChild<HorizontalLayout>(horizontalLayout,-1);
		return horizontalLayout;
	}
}
