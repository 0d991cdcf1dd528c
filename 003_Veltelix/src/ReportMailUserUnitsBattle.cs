/*
 * Battle-report variant of the unit grid that also publishes a loss ratio and a progress flag
 * through Property bindings. PreferableSize predicts the grid height by counting items with
 * filters close to those in AddUnits, then caches the result. AddEmptyUnits pads the last row with
 * blank items, and UpdateTexts turns the summed losses into the losses caption. Width, item height
 * and extra height come from virtual hooks so subclasses can resize the block.
 */
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ReportMailUserUnitsBattle : ReportMailUserUnitsBase{
	/// <summary>
	/// Cached size; default(Point) means it has not been computed yet.
	/// </summary>
	private Point _preferableSize;
	
	/// <summary>
	/// Loss ratio lost/total, set by UpdateTexts.
	/// </summary>
	private readonly Property<float>_privateScrollValueProperty =new Property<float>();
	
	private readonly Property<bool>_privateProgressIsVisibleProperty =new Property<bool>();
	public ReportMailUserUnitsBattle(bool attacker, int lineCount = 3, bool unitViewIsSimple = true):base(attacker, "UserUnitsBattle", lineCount, unitViewIsSimple){
	}
	public Property<float>ScrollValueProperty{
		get{
			return _privateScrollValueProperty;
		}
	}
	public float ScrollValue{
		get{
			return ScrollValueProperty.GetValue();
		}
		set{
			ScrollValueProperty.SetValue(value);
		}
	}
	public Property<bool>ProgressIsVisibleProperty{
		get{
			return _privateProgressIsVisibleProperty;
		}
	}
	public bool ProgressIsVisible{
		get{
			return ProgressIsVisibleProperty.GetValue();
		}
		set{
			ProgressIsVisibleProperty.SetValue(value);
		}
	}
	public override Point PreferableSize{
		get{
			// Computed once; later calls return the cache even if the mail data changes.
			if(_preferableSize !=default(Point)){
				return _preferableSize;
			}
			// Counts items from the full side list when present; otherwise from the party list,
			// extended as in AddUnits and filtered by battle type and side.
			int count =0;
			List<BattleUnitData> allUnits = AllUnits;
			if(allUnits !=null){
				count = allUnits.Count;
			}
			else{
				List<BattleUnitData> units = GetUnits();
				if(units ==null){
					_preferableSize =new Point(GetBaseWidth(), 0, 0);
					return _preferableSize;
				}
				List<BattleUnitData> list =new List<BattleUnitData>();
				foreach(BattleUnitData partyUnit in units){
					list.Add(partyUnit);
				}
				if(ShowReinforces){
					AddReinforceUnits(list);
				}
				else if(ShowAttackers){
					AddAttackerReinforcesUnits(list);
				}
				// Help battles count non-machines on either side, and other attacker cases count
				// everything. Defender Linked/FirstFight count only machines, and the remaining
				// defender cases drop machines for Assault, Siege, WallFightHelp and
				// DefenseFightHelp. With no Battle the count stays 0.
				bool countAll =false;
				if(Battle !=null){
					if(Battle.Type ==BattleMailType.WallFightHelp || Battle.Type ==BattleMailType.DefenseFightHelp){
						foreach(BattleUnitData unit in list){
							if(unit.Unit.Type !=UnitType.Machine){
								count++;
							}
						}
					}
					else if(_attacker){
						countAll =true;
					}
					else if(Battle.Type ==BattleMailType.Linked || Battle.Type ==BattleMailType.FirstFight){
						foreach(BattleUnitData unit in list){
							if(unit.Unit.Type ==UnitType.Machine){
								count++;
							}
						}
					}
					else if(Battle !=null && !_attacker){
						foreach(BattleUnitData unit in list){
							if((Battle.Type ==BattleMailType.Linked || Battle.Type ==BattleMailType.FirstFight) && (unit.Unit.Type !=UnitType.Machine)){
								continue;
							}
							else if((Battle.Type ==BattleMailType.Assault || Battle.Type ==BattleMailType.Siege) && (unit.Unit.Type ==UnitType.Machine)){
								continue;
							}
							else if(Battle.Type ==BattleMailType.WallFightHelp && (unit.Unit.Type ==UnitType.Machine)){
								continue;
							}
							else if(Battle.Type ==BattleMailType.DefenseFightHelp && (unit.Unit.Type ==UnitType.Machine)){
								continue;
							}
							count++;
						}
					}
					else{
						countAll =true;
					}
				}
				if(countAll){
					count = list.Count;
				}
			}
			// Rounds up to whole rows: 7 items with _lineCount 3 give 3 lines, which with the
			// default hooks means height 3*166+145 = 643 at width 368.
			int lines = count / _lineCount;
			if(count % _lineCount !=0){
				lines++;
			}
			_preferableSize =new Point(GetBaseWidth(), lines * GetItemHeight()+ GetAdditionalHeight(), 0);
			return _preferableSize;
		}
	}
	/// <summary>
	/// Rounds unitsCount up to a multiple of _lineCount and adds that many blank items: 7 items in
	/// rows of 3 get 2 blanks, and 0 items get none.
	/// </summary>
	protected override void AddEmptyUnits(int unitsCount, int added, HorizontalLayout layout){
		int filledCount =unitsCount;
		while(filledCount % _lineCount !=0){
			filledCount++;
		}
		for(int i =0; i < filledCount - unitsCount; i++){
			if(added >= _lineCount){
				layout = CreateLine();
				added = 0;
			}
			// A blank item has a null unit and -1 counts.
			layout.AddChild<ReportMailUserUnitsItem>(IoCSetup.Resolve<ReportMailUserUnitsItem>(new object[]{null, _attacker, true, -1, -1, true}),-1);
			added++;
		}
	}
	/// <summary>
	/// Zero items show the no-losses text. Otherwise, when the attacker did not win, the defender
	/// of Assault, Linked or WallFightHelp and the attacker of Siege, FirstFight or
	/// DefenseFightHelp see "?" for the total with ScrollValue 0; the alliance and non-alliance
	/// branches test these same cases. In every other case the total is shown and the ratio set, so
	/// lost 250 of 1000 gives "250/1,000" and 0.25. A zero total leaves ScrollValue unchanged.
	/// </summary>
	protected override void UpdateTexts(long unitsCount, long lost, long total){
		base.UpdateTexts(unitsCount, lost, total);
		ActionText =Language.ReportsMoreDetailed_Dialogs.Losses;
		if(unitsCount ==0L){
			SetNoLostText();
		}
		else if(Mail.IsAlliance){
			if(Battle.Type ==BattleMailType.WallFightHelp && Battle.ResultType !=BattleResultType.Attacker && !_attacker){
				LostText = string.Format(GetLostTextFormat(), Helper.FormatNumberWithSeparator(lost, ",", false), "?");
				ScrollValue = 0f;
			}
			else if(Battle.Type ==BattleMailType.DefenseFightHelp && Battle.ResultType !=BattleResultType.Attacker && _attacker){
				LostText = string.Format(GetLostTextFormat(), Helper.FormatNumberWithSeparator(lost, ",", false), "?");
				ScrollValue = 0f;
			}
			else if((Battle.Type ==BattleMailType.Assault || Battle.Type ==BattleMailType.Linked)&& Battle.ResultType !=BattleResultType.Attacker && !_attacker){
				LostText = string.Format(GetLostTextFormat(), Helper.FormatNumberWithSeparator(lost, ",", false), "?");
				ScrollValue = 0f;
			}
			else if((Battle.Type ==BattleMailType.Siege || Battle.Type ==BattleMailType.FirstFight)&& Battle.ResultType !=BattleResultType.Attacker && _attacker){
				LostText = string.Format(GetLostTextFormat(), Helper.FormatNumberWithSeparator(lost, ",", false), "?");
				ScrollValue = 0f;
			}
			else{
				LostText = string.Format(GetLostTextFormat(), Helper.FormatNumberWithSeparator(lost, ",", false), Helper.FormatNumberWithSeparator(total, ",", false));
				if(total > 0L){
					ScrollValue = lost / (float)total;
				}
			}
		}
		else{
			if((Battle.Type ==BattleMailType.Assault || Battle.Type ==BattleMailType.Linked)&& Battle.ResultType !=BattleResultType.Attacker && !_attacker){
				LostText = string.Format(GetLostTextFormat(), Helper.FormatNumberWithSeparator(lost, ",", false), "?");
				ScrollValue = 0f;
			}
			else if(Battle.Type ==BattleMailType.WallFightHelp && Battle.ResultType !=BattleResultType.Attacker && !_attacker){
				LostText = string.Format(GetLostTextFormat(), Helper.FormatNumberWithSeparator(lost, ",", false), "?");
				ScrollValue = 0f;
			}
			else if(Battle.Type ==BattleMailType.DefenseFightHelp && Battle.ResultType !=BattleResultType.Attacker && _attacker){
				LostText = string.Format(GetLostTextFormat(), Helper.FormatNumberWithSeparator(lost, ",", false), "?");
				ScrollValue = 0f;
			}
			else if((Battle.Type ==BattleMailType.Siege || Battle.Type ==BattleMailType.FirstFight)&& Battle.ResultType !=BattleResultType.Attacker && _attacker){
				LostText = string.Format(GetLostTextFormat(), Helper.FormatNumberWithSeparator(lost, ",", false), "?");
				ScrollValue = 0f;
			}
			else{
				LostText = string.Format(GetLostTextFormat(), Helper.FormatNumberWithSeparator(lost, ",", false), Helper.FormatNumberWithSeparator(total, ",", false));
				if(total > 0L){
					ScrollValue = lost / (float)total;
				}
			}
		}
		// Progress is shown only when at least one item was added.
		ProgressIsVisible = (unitsCount > 0L);
		Victory = IsWon;
	}
	/// <summary>
	/// {0} is the lost count and {1} the total, each wrapped in a colour tag closed by [-].
	/// </summary>
	protected virtual string GetLostTextFormat(){
		return "[FF0000]{0}/[-][81c422]{1}[-]";
	}
	protected virtual void SetNoLostText(){
		LostText =Language.ReportsMoreDetailed_Dialogs.NoLosses;
	}
	/// <summary>
	/// Size hooks read by PreferableSize; subclasses override them to change the layout.
	/// </summary>
	protected virtual int GetBaseWidth(){
		return 368;
	}
	protected virtual int GetItemHeight(){
		return 166;
	}
	protected virtual int GetAdditionalHeight(){
		return 145;
	}
}
