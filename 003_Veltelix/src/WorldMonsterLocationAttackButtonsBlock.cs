/*
 * Builds the attack panel for a world monster, with a single hit, a multi hit, the march time and
 * hint badges for a competition energy bonus. The single-hit cost comes from DataHelper. The multi
 * hit repeats it as many times as current spell power allows, but never fewer than two times. Each
 * energy cost is coloured by whether current spell power covers it, and the colours are refreshed
 * every second. Both attack methods check power first; when it falls short they open the
 * not-enough-power panel instead of sending the command. CreateControls subscribes to competition
 * changes and builds the hint, and Clean removes both.
 */
using System;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;
using Data;

public class WorldMonsterLocationAttackButtonsBlock : DialogControl
{
	public WorldMonsterLocationAttackButtonsBlock() : base("World/Monsters/WorldMonsterLocationAttackButtonsBlock")
	{
	}

	public Property<string> TimeCaptionProperty
	{
		get
		{
			return this._privateTimeCaptionProperty;
		}
	}

	public string TimeCaption
	{
		get
		{
			return this.TimeCaptionProperty.GetValue();
		}
		set
		{
			this.TimeCaptionProperty.SetValue(value);
		}
	}

	public Property<string> TimeTextProperty
	{
		get
		{
			return this._privateTimeTextProperty;
		}
	}

	public string TimeText
	{
		get
		{
			return this.TimeTextProperty.GetValue();
		}
		set
		{
			this.TimeTextProperty.SetValue(value);
		}
	}

	public Property<string> HitSimpleCountProperty
	{
		get
		{
			return this._privateHitSimpleCountProperty;
		}
	}

	public string HitSimpleCount
	{
		get
		{
			return this.HitSimpleCountProperty.GetValue();
		}
		set
		{
			this.HitSimpleCountProperty.SetValue(value);
		}
	}

	public Property<string> HitMultiCountProperty
	{
		get
		{
			return this._privateHitMultiCountProperty;
		}
	}

	public string HitMultiCount
	{
		get
		{
			return this.HitMultiCountProperty.GetValue();
		}
		set
		{
			this.HitMultiCountProperty.SetValue(value);
		}
	}

	public Property<string> HitSimpleEnergyProperty
	{
		get
		{
			return this._privateHitSimpleEnergyProperty;
		}
	}

	public string HitSimpleEnergy
	{
		get
		{
			return this.HitSimpleEnergyProperty.GetValue();
		}
		set
		{
			this.HitSimpleEnergyProperty.SetValue(value);
		}
	}

	public Property<string> HitMultiEnergyProperty
	{
		get
		{
			return this._privateHitMultiEnergyProperty;
		}
	}

	public string HitMultiEnergy
	{
		get
		{
			return this.HitMultiEnergyProperty.GetValue();
		}
		set
		{
			this.HitMultiEnergyProperty.SetValue(value);
		}
	}

	public Property<string> SImpleAttackButtonTextProperty
	{
		get
		{
			return this._privateSImpleAttackButtonTextProperty;
		}
	}

	public string SImpleAttackButtonText
	{
		get
		{
			return this.SImpleAttackButtonTextProperty.GetValue();
		}
		set
		{
			this.SImpleAttackButtonTextProperty.SetValue(value);
		}
	}

	public Property<string> MultiAttackButtonButtonTextProperty
	{
		get
		{
			return this._privateMultiAttackButtonButtonTextProperty;
		}
	}

	public string MultiAttackButtonButtonText
	{
		get
		{
			return this.MultiAttackButtonButtonTextProperty.GetValue();
		}
		set
		{
			this.MultiAttackButtonButtonTextProperty.SetValue(value);
		}
	}

	public Property<bool> LockButtonsProperty
	{
		get
		{
			return this._privateLockButtonsProperty;
		}
	}

	public bool LockButtons
	{
		get
		{
			return this.LockButtonsProperty.GetValue();
		}
		set
		{
			this.LockButtonsProperty.SetValue(value);
		}
	}

	public Property<bool> LockMultiButtonProperty
	{
		get
		{
			return this._privateLockMultiButtonProperty;
		}
	}

	public bool LockMultiButton
	{
		get
		{
			return this.LockMultiButtonProperty.GetValue();
		}
		set
		{
			this.LockMultiButtonProperty.SetValue(value);
		}
	}

	public Property<HintTargetContext> SimpleEnergyBonusProperty
	{
		get
		{
			return this._privateSimpleEnergyBonusProperty;
		}
	}

	public HintTargetContext SimpleEnergyBonus
	{
		get
		{
			return this.SimpleEnergyBonusProperty.GetValue();
		}
	}

	public Property<HintTargetContext> MultiEnergyBonusProperty
	{
		get
		{
			return this._privateMultiEnergyBonusProperty;
		}
	}

	public HintTargetContext MultiEnergyBonus
	{
		get
		{
			return this.MultiEnergyBonusProperty.GetValue();
		}
	}

	public Property<string> EnergyBlockColorProperty
	{
		get
		{
			return this._privateEnergyBlockColorProperty;
		}
	}

	public string EnergyBlockColor
	{
		get
		{
			return this.EnergyBlockColorProperty.GetValue();
		}
		set
		{
			this.EnergyBlockColorProperty.SetValue(value);
		}
	}

	public void SimpleAttack()
	{
		if (!this.IsEnoughPower(false))
		{
			return;
		}
		this._humanProvider.SendAttackMonsterCommand(base.Data.WorldLocationPoint, false);
		// PlayerPrefs.GetInt returns 0 when the key is missing, so panels close only when the
		// preference was stored as 1.
		if (PlayerPrefs.GetInt("CloseMonsterDialog") == 1)
		{
			PanelManager.CloseAll(true);
		}
	}

	/// <summary>
	/// Follows the same flow as SimpleAttack, but the cost checked is HitsCount single hits and the
	/// command is sent with the multi flag set.
	/// </summary>
	public void MultiAttack()
	{
		if (!this.IsEnoughPower(true))
		{
			return;
		}
		this._humanProvider.SendAttackMonsterCommand(base.Data.WorldLocationPoint, true);
		if (PlayerPrefs.GetInt("CloseMonsterDialog") == 1)
		{
			PanelManager.CloseAll(true);
		}
	}

	public bool FantomActivated { get; set; }

	public override void Clean()
	{
		base.Clean();
		// Detaches the handler added in CreateControls before the hint is cleaned and released.
		CoreBase.Game.CompetitionsManager.Changed -= this.CompetitionsChangedHandler;
		this._hint.Clean();
		this._hint = null;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		Data.WorldLocationData data = base.Data.WorldLocation;
		this._humanProvider = base.Data.HumanProvider;
		// The hint is parented to the parent's game object. Both energy badges share it and are
		// registered as separate targets.
		this._hint = new HintControl(Parent.Instance.gameObject, 50);
		this.SimpleEnergyBonus.Register(this._hint, this, new Action(this.SimpleEnergyBonusClick), null, 5f, 1, -1);
		this.MultiEnergyBonus.Register(this._hint, this, new Action(this.MultiEnergyBonusClick), null, 5f, 2, -1);
		this._competitionMonsterData = CoreBase.Game.CompetitionsManager.GetMonsterInformation(data.Data.MonsterId, data.Data.MonsterTimeId);
		this._humanData = this._humanProvider.HumanData;
		// The single hit always reports one hit. The multi hit reports HitsCount, formatted with a
		// comma separator.
		this.HitSimpleCount = string.Format(Language.InvadersReport_Dialog.Hits, 1);
		this.HitMultiCount = string.Format(Language.InvadersReport_Dialog.Hits, Helper.FormatNumberWithSeparator((double)this.HitsCount, ",", false));
		this.FillEnergyText();
		this.TimeCaption = Language.InvadersReport_Dialog.MarchTime;
		this.SImpleAttackButtonText = Language.InvadersReport_Dialog.CommonAttack;
		this.MultiAttackButtonButtonText = Language.InvadersReport_Dialog.IncreaseAttack;
		// The march time from the city to the monster's point is computed once here and not
		// refreshed later.
		this.TimeText = Helper.SecondsToString(this._humanProvider.MonsterMarchTime(base.Data.CityId, base.Data.WorldLocationPoint, true), " ");
		this.EnergyBlockColor = "FFFFFFFF";
		// Outside the player's own kingdom, both buttons are locked and the energy block gets a
		// different colour value.
		if (!data.IsMyKingdom)
		{
			this.LockButtons = true;
			this.LockMultiButton = true;
			this.EnergyBlockColor = "FFFFFF9E";
		}
		CoreBase.Game.CompetitionsManager.Changed += this.CompetitionsChangedHandler;
		// The bonus state is read after subscribing, so the badges start out correct.
		this.UpdateCompetitionBonus();
	}

	protected override void PerSecondUpdate()
	{
		base.PerSecondUpdate();
		// Refreshing every second keeps the affordability colouring in step with spell power as it
		// changes.
		this.FillEnergyText();
	}

	protected virtual void FillEnergyText()
	{
		// Each cost uses one colour tag when SpellPower covers it and another when it does not;
		// the number is comma-separated.
		this.HitSimpleEnergy = string.Format((this._humanProvider.SpellPower >= this.SingleHitEnergy) ? "[FFE49C]{0}[-]" : "[8D0802]{0}[-]", Helper.FormatNumberWithSeparator((double)this.SingleHitEnergy, ",", false));
		this.HitMultiEnergy = string.Format((this._humanProvider.SpellPower >= this.MultyHitEnergy) ? "[FFE49C]{0}[-]" : "[8D0802]{0}[-]", Helper.FormatNumberWithSeparator((double)this.MultyHitEnergy, ",", false));
	}

	private bool IsEnoughPower(bool multiHit = false)
	{
		// For a multi hit the cost is SingleHitEnergy times HitsCount, which equals
		// MultyHitEnergy. Example: SingleHitEnergy 40 and SpellPower 250 give HitsCount 6 and a
		// cost of 240, so the check passes.
		if ((!multiHit || (multiHit && this.HitsCount >= 1)) && this.SingleHitEnergy * (multiHit ? this.HitsCount : 1) <= this._humanProvider.SpellPower)
		{
			return true;
		}
		// On failure a click sound plays, and the not-enough-power panel opens with the location,
		// the multi flag and the human provider.
		SoundManager.Instance.PlaySoundByName("click_base", string.Empty, null);
		PanelData panelData = new PanelData();
		panelData.Set("locationData", base.Data.WorldLocation);
		panelData.Set("multiHit", multiHit);
		panelData.HumanProvider = this._humanProvider;
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<NotEnoughPowerPanel>(), panelData, -1f);
		return false;
	}

	/// <summary>
	/// Checks the cost against maximum spell power rather than current power, counting a multi hit
	/// as two single hits. When the check fails, the research panel for the city opens.
	/// </summary>
	private bool IsEnoughMaxPower(bool multiHit = false)
	{
		if (this.SingleHitEnergy * (multiHit ? 2 : 1) <= this._humanProvider.SpellPowerMax)
		{
			return true;
		}
		SoundManager.Instance.PlaySoundByName("click_base", string.Empty, null);
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<NotStudiedResearchPanel>(), new PanelData
		{
			CityId = base.Data.CityId
		}, -1f);
		return false;
	}

	public void SimpleEnergyBonusClick()
	{
		// The single badge's hint skips the offset hook; the multi badge's hint below goes through
		// SetOffsetData.
		this.ShowEnergyHint(this.SingleHitEnergyWithoutCompetitionBonus, true);
	}

	public void MultiEnergyBonusClick()
	{
		this.ShowEnergyHint(this.MultyHitEnergyWithoutCompetitionBonus, false);
	}

	private int HitsCount
	{
		// Whole single hits that current spell power can pay for, never fewer than two. Example:
		// SpellPower 50 and SingleHitEnergy 40 give 1, which is raised to 2. A zero cost also
		// gives 2 and avoids dividing by zero.
		get
		{
			return Math.Max((this.SingleHitEnergy != 0) ? (this._humanProvider.SpellPower / this.SingleHitEnergy) : 0, 2);
		}
	}

	private int SingleHitEnergy
	{
		get
		{
			// Read fresh on every access, so all costs follow the provider's current state.
			return DataHelper.GetHeroPowerPerHit(base.Data.WorldLocation, this._humanProvider, true);
		}
	}

	private int SingleHitEnergyWithoutCompetitionBonus
	{
		get
		{
			return DataHelper.GetHeroPowerPerHitWithoutCompetiotionBonus(base.Data.WorldLocation, this._humanProvider);
		}
	}

	private int MultyHitEnergy
	{
		get
		{
			// Example: HitsCount 6 and SingleHitEnergy 40 give 240.
			return this.HitsCount * this.SingleHitEnergy;
		}
	}

	private int MultyHitEnergyWithoutCompetitionBonus
	{
		get
		{
			return this.HitsCount * this.SingleHitEnergyWithoutCompetitionBonus;
		}
	}

	private void CompetitionsChangedHandler()
	{
		this.UpdateCompetitionBonus();
	}

	private void UpdateCompetitionBonus()
	{
		// When there is no competition bonus type, the badges keep the Enabled state they already
		// had.
		if (this._humanProvider.MonsterHitCompetitionBonus == BonusType.None)
		{
			return;
		}
		int currentAndEqualBonusesValue = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(this._humanProvider.MonsterHitCompetitionBonus);
		// Each badge is enabled only while the current bonus value is positive.
		this.SimpleEnergyBonus.Enabled = (currentAndEqualBonusesValue > 0);
		int currentAndEqualBonusesValue2 = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(this._humanProvider.MonsterHitCompetitionBonus);
		this.MultiEnergyBonus.Enabled = (currentAndEqualBonusesValue2 > 0);
	}

	private void ShowEnergyHint(int valueWithoutCompetitionBonus, bool single)
	{
		if (this._humanProvider.MonsterHitCompetitionBonus == BonusType.None)
		{
			return;
		}
		int currentAndEqualBonusesValue = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(this._humanProvider.MonsterHitCompetitionBonus);
		// The bonus value is formatted with separators and wrapped in colour tags. It is then
		// substituted into the invaders hint text at index 2.
		string str = "[FEDF03]" + Helper.FormatNumberWithSeparator((double)currentAndEqualBonusesValue, ",", true) + "[-]";
		string str2 = "[FFE49C]";
		str2 += string.Format(Language.Hints.Hints_Invaders[2], str);
		str2 += "[-]";
		PanelData panelData = new PanelData();
		panelData.Set("text", str2);
		// Only the multi badge's hint passes through SetOffsetData.
		if (!single)
		{
			panelData = this.SetOffsetData(panelData);
		}
		this._hint.SetData(panelData);
	}

	/// <summary>
	/// Hook for subclasses to adjust the hint panel data; the base returns it unchanged.
	/// </summary>
	protected virtual PanelData SetOffsetData(PanelData panelData)
	{
		return panelData;
	}

	private readonly Property<string> _privateTimeCaptionProperty = new Property<string>();

	private readonly Property<string> _privateTimeTextProperty = new Property<string>();

	private readonly Property<string> _privateHitSimpleCountProperty = new Property<string>();

	private readonly Property<string> _privateHitMultiCountProperty = new Property<string>();

	private readonly Property<string> _privateHitSimpleEnergyProperty = new Property<string>();

	private readonly Property<string> _privateHitMultiEnergyProperty = new Property<string>();

	private readonly Property<string> _privateSImpleAttackButtonTextProperty = new Property<string>();

	private readonly Property<string> _privateMultiAttackButtonButtonTextProperty = new Property<string>();

	private readonly Property<bool> _privateLockButtonsProperty = new Property<bool>();

	private readonly Property<bool> _privateLockMultiButtonProperty = new Property<bool>();

	private readonly Property<HintTargetContext> _privateSimpleEnergyBonusProperty = new Property<HintTargetContext>(new HintTargetContext(false));

	private readonly Property<HintTargetContext> _privateMultiEnergyBonusProperty = new Property<HintTargetContext>(new HintTargetContext(false));

	private readonly Property<string> _privateEnergyBlockColorProperty = new Property<string>();

	private CompetitionMonsterData _competitionMonsterData;

	private IHumanData _humanData;

	private HumanDataProvider _humanProvider;

	private HintControl _hint;
}
