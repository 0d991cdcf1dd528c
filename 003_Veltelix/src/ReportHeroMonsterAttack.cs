/*
 * Fills a battle-report block about an attack on a monster. It shows the attacking user's avatar,
 * name, power and position, then the hero's avatar, level, experience and energy texts with
 * two-value bars, and the counts of ordinary and critical hits. Every shown value lives in a
 * bindable Property<T> with a plain wrapper. CreateControls reads the attacking user from the
 * mail's monster section and stops if there is none. Otherwise InitUser runs before InitHuman,
 * which compares against the _user stored here. The protected virtual text and name methods let a
 * subclass change formatting without repeating the setup.
 */
using System;
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API;

public class ReportHeroMonsterAttack : ReportMailBattlePartyBlock
{
	/// <summary>
	/// Each pair below is a readonly backing Property&lt;T&gt; plus a typed wrapper whose getter
	/// and setter go through GetValue and SetValue, so values written from code reach the property
	/// exposed for binding.
	/// </summary>
	readonly Property<int> _privateLevelProperty = new Property<Int32>();
	public Property<int> LevelProperty { get { return _privateLevelProperty; } }
	public int Level { get {return LevelProperty.GetValue();} set {LevelProperty.SetValue(value);} }
	
	readonly Property<string> _privateXpLabelProperty = new Property<String>();
	public Property<string> XpLabelProperty { get { return _privateXpLabelProperty; } }
	public string XpLabel { get {return XpLabelProperty.GetValue();} set {XpLabelProperty.SetValue(value);} }
	
	readonly Property<string> _privateXpProperty = new Property<String>();
	public Property<string> XpProperty { get { return _privateXpProperty; } }
	public string Xp { get {return XpProperty.GetValue();} set {XpProperty.SetValue(value);} }
	
	readonly Property<string> _privateEnergyLabelProperty = new Property<String>();
	public Property<string> EnergyLabelProperty { get { return _privateEnergyLabelProperty; } }
	public string EnergyLabel { get {return EnergyLabelProperty.GetValue();} set {EnergyLabelProperty.SetValue(value);} }
	
	readonly Property<string> _privateEnergyProperty = new Property<String>();
	public Property<string> EnergyProperty { get { return _privateEnergyProperty; } }
	public string Energy { get {return EnergyProperty.GetValue();} set {EnergyProperty.SetValue(value);} }

	readonly Property<int> _privateReinforceCountProperty = new Property<Int32>();
	public Property<int> ReinforceCountProperty { get { return _privateReinforceCountProperty; } }
	public int ReinforceCount { get { return ReinforceCountProperty.GetValue();} set { ReinforceCountProperty.SetValue(value);} }

	readonly Property<string> _privateHeroCaptionTextProperty = new Property<String>();
	public Property<string> HeroCaptionTextProperty { get { return _privateHeroCaptionTextProperty; } }
	public string HeroCaptionText { get {return HeroCaptionTextProperty.GetValue();} set {HeroCaptionTextProperty.SetValue(value);} }
	
	readonly Property<string> _privateHeroNameProperty = new Property<String>();
	public Property<string> HeroNameProperty { get { return _privateHeroNameProperty; } }
	public string HeroName { get {return HeroNameProperty.GetValue();} set {HeroNameProperty.SetValue(value);} }
	
	readonly Property<int> _privateHeroLevelProperty = new Property<Int32>();
	public Property<int> HeroLevelProperty { get { return _privateHeroLevelProperty; } }
	public int HeroLevel { get {return HeroLevelProperty.GetValue();} set {HeroLevelProperty.SetValue(value);} }
	
	readonly Property<float> _privateXpScrollValueFirstProperty = new Property<Single>();
	public Property<float> XpScrollValueFirstProperty { get { return _privateXpScrollValueFirstProperty; } }
	public float XpScrollValueFirst { get {return XpScrollValueFirstProperty.GetValue();} set {XpScrollValueFirstProperty.SetValue(value);} }
	
	readonly Property<float> _privateXpScrollValueSecondProperty = new Property<Single>();
	public Property<float> XpScrollValueSecondProperty { get { return _privateXpScrollValueSecondProperty; } }
	public float XpScrollValueSecond { get {return XpScrollValueSecondProperty.GetValue();} set {XpScrollValueSecondProperty.SetValue(value);} }
	
	readonly Property<float> _privateEnergyScrollValueFirstProperty = new Property<Single>();
	public Property<float> EnergyScrollValueFirstProperty { get { return _privateEnergyScrollValueFirstProperty; } }
	public float EnergyScrollValueFirst { get {return EnergyScrollValueFirstProperty.GetValue();} set {EnergyScrollValueFirstProperty.SetValue(value);} }
	
	readonly Property<float> _privateEnergyScrollValueSecondProperty = new Property<Single>();
	public Property<float> EnergyScrollValueSecondProperty { get { return _privateEnergyScrollValueSecondProperty; } }
	public float EnergyScrollValueSecond { get {return EnergyScrollValueSecondProperty.GetValue();} set {EnergyScrollValueSecondProperty.SetValue(value);} }
	
	readonly Property<string> _privateHeroHitsCaptionProperty = new Property<String>();
	public Property<string> HeroHitsCaptionProperty { get { return _privateHeroHitsCaptionProperty; } }
	public string HeroHitsCaption { get {return HeroHitsCaptionProperty.GetValue();} set {HeroHitsCaptionProperty.SetValue(value);} }
	
	readonly Property<string> _privateSimpleAttacksProperty = new Property<String>();
	public Property<string> SimpleAttacksProperty { get { return _privateSimpleAttacksProperty; } }
	public string SimpleAttacks { get {return SimpleAttacksProperty.GetValue();} set {SimpleAttacksProperty.SetValue(value);} }
	
	readonly Property<string> _privateSimpleAttacksValueProperty = new Property<String>();
	public Property<string> SimpleAttacksValueProperty { get { return _privateSimpleAttacksValueProperty; } }
	public string SimpleAttacksValue { get {return SimpleAttacksValueProperty.GetValue();} set {SimpleAttacksValueProperty.SetValue(value);} }
	
	readonly Property<string> _privateCriticalAttacksProperty = new Property<String>();
	public Property<string> CriticalAttacksProperty { get { return _privateCriticalAttacksProperty; } }
	public string CriticalAttacks { get {return CriticalAttacksProperty.GetValue();} set {CriticalAttacksProperty.SetValue(value);} }

	readonly Property<string> _privateCriticalAttacksValueProperty = new Property<String>();
	public Property<string> CriticalAttacksValueProperty { get { return _privateCriticalAttacksValueProperty; } }
	public string CriticalAttacksValue { get {return CriticalAttacksValueProperty.GetValue();} set {CriticalAttacksValueProperty.SetValue(value);} }
	
	readonly Property<bool> _privateFantomVisibleProperty = new Property<Boolean>();
	public Property<bool> FantomVisibleProperty { get { return _privateFantomVisibleProperty; } }
	public bool FantomVisible { get {return FantomVisibleProperty.GetValue();} set {FantomVisibleProperty.SetValue(value);} }


    /// <summary>
    /// The attacker flag is passed up unchanged; prefabName defaults to the class name.
    /// </summary>
    public ReportHeroMonsterAttack(bool attacker, string prefabName = "ReportHeroMonsterAttack")
	        : base(attacker, prefabName)
	{
		
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		// _user is kept in a field because InitUser reads it and InitHuman compares its Id with
		// the current game user.
		_user = Monster.Attacker.User;

		// Without an attacking user neither the user part nor the hero part is filled, so all
		// those properties keep their defaults.
		if (_user == null)
		{
			return;
		}

		InitUser();
		InitHuman();
	}

	protected virtual void SetHeroXpText()
	{
		// When the hero gained experience, the text shows the current Xp in one colour followed by
		// " (+gained)" in a second colour; with nothing gained, only the current Xp is shown. Each
		// bracketed hex tag opens a colour and [-] closes it.
		Xp =  Human.ReceiveXp > 0 ? 
			"[FFBD30]" + Helper.FormatNumberWithSeparator(Human.Xp) + "[-]" + "[81c422] (" + '+' + Helper.FormatNumberWithSeparator(Human.ReceiveXp) + ")" + "[-]"
			: "[FFBD30]" + Helper.FormatNumberWithSeparator(Human.Xp) + "[-]";
	}

	protected virtual void SetHeroEnergyText()
	{
		// Mirrors the experience text for energy: the current spell power, followed by " (-spent)"
		// in a red tag when HitsSpellPower is above zero.
		Energy =  Monster.HitsSpellPower > 0
			? "[FFBD30]" + Helper.FormatNumberWithSeparator(Monster.HeroSpellPower) + "[-]" + "[FE0025] (" + '-' + Helper.FormatNumberWithSeparator(Monster.HitsSpellPower) + ")" + "[-]"
			: "[FFBD30]" + Helper.FormatNumberWithSeparator(Monster.HeroSpellPower) + "[-]";
	}

	protected virtual void SetHeroMaxLevelText()
	{
		// Overwrites the Xp text written by SetHeroXpText. InitHuman calls it afterwards only for
		// a hero at maximum level, so the gained suffix is dropped there.
		Xp = "[FFBD30]" + Language.Common.Maximum + "[-]";
	}

	protected virtual String GetHeroName()
	{
		return Human.Name;
	}

	private void InitUser()
	{
		AddAvatar();

		ActionText = Language.ReportsMoreDetailed_Dialogs.Attacked;
		Nickname = DataHelper.GetUserName(_user);
		Power = Helper.FormatNumberWithSeparator(_user.PowerTotal);
        // The power loss is shown as "(-N)" only when ReceivePower is positive; at zero or below
        // the delta is an empty string.
        PowerDelta = Monster.Attacker.ReceivePower > 0 ? "(" + '-' + Helper.FormatNumberWithSeparator(Monster.Attacker.ReceivePower) + ")" : string.Empty;
		PowerLabel = Language.Stronghold_Dialog.Power;
		Position = _user.Location.Point;
	}

	private void InitHuman()
	{
		// The four caption labels are set before the null check, so they appear even when no hero
		// data is present.
		Human = Monster.Human;
		HeroCaptionText = Language.ReportsMoreDetailed_Dialogs.Hero;
		HeroHitsCaption = Language.InvadersReport_Dialog.InvadersHit;
		SimpleAttacks = Language.InvadersReport_Dialog.CommonHit;
		CriticalAttacks = Language.InvadersReport_Dialog.CriticalHit;

		// Without a hero or its HumanData, the avatar, name, level, bars and hit counts stay
		// unset.
		if (Human == null || Human.HumanData == null)
		{
			return;
		}

		AddHeroAvatar();
		FantomVisible = IsFantomVisible();
	    if (Monster != null)
	    {
	        // The pict is allowed when the phantom is already visible. Otherwise, a nonzero
	        // FantomBonusType on the hero allows it when the attacker's bonus list holds a bonus
	        // with that Id; the loop stops at the first match.
	        bool canShow = FantomVisible;

	        BonusType fantomType = Human.FantomBonusType;
	        if (!canShow && fantomType != 0)
	        {
	            List<BonusData> bonuses = Monster.Attacker.Bonuses.List;
	            for (int i = 0; i < bonuses.Count; i++)
	            {
	                if (bonuses[i].Id != fantomType)
	                {
	                    continue;
	                }

	                canShow = true;
	                break;
	            }
	        }

	        // ShowPict is only ever turned on here, and only when the report's user is the current
	        // game user; this method never sets it false.
	        if (canShow && _user.Id == CoreBase.Game.User.Id)
	        {
	            ShowPict = true;
	        }
	    }

        HeroName = GetHeroName();
		HeroLevel = Human.Level;

		XpLabel = Language.InvadersReport_Dialog.Expirience;
        SetHeroXpText();

		EnergyLabel = Language.InvadersReport_Dialog.Energy;
		SetHeroEnergyText();

		// The max-level branch fills both experience bars. Otherwise First is the current Xp over
		// MaxXp and Second adds the experience gained, so the gap between them shows this battle's
		// gain.
		if (Human.IsMaxLevel)
		{
			SetHeroMaxLevelText();

			XpScrollValueFirst = 1;
			XpScrollValueSecond = 1;
		}
		else
		{
			XpScrollValueFirst = Human.Xp / Human.MaxXp;
			XpScrollValueSecond = (Human.Xp + Human.ReceiveXp) / Human.MaxXp;
		}

		// The second energy bar adds back the spell power spent on hits, so the gap shows what
		// this attack used.
		EnergyScrollValueFirst = Monster.HeroSpellPower/Monster.MaxHeroSpellPower;
	    EnergyScrollValueSecond = (Monster.HeroSpellPower + Monster.HitsSpellPower) / Monster.MaxHeroSpellPower;

		// Total hits include the critical ones, so ordinary hits are the difference: 10 total with
		// 3 critical gives "7" and "3".
		SimpleAttacksValue = (Monster.TotalHits - Monster.CriticalHits).ToString();
	    CriticalAttacksValue = Monster.CriticalHits.ToString();
	}
}
