/*
 * Supplies the counselor-specific captions, hints, button labels and skill texts that the shared
 * human screens read through HumanTextProvider. Almost every member returns an entry from the
 * Language tables under Advisor, Message, Runes_Dialog or Forge_Dialog. The two skill methods look
 * up JSON nodes by skill id and fall back to readable key-path text when a node is missing.
 */
using SimpleJson;

public class CounselorTextProvider : HumanTextProvider
{
	private static CounselorTextProvider _instance;
	/// <summary>
	/// Resolved through IoCSetup on the first read and cached in _instance, so every later read
	/// returns the same object.
	/// </summary>
	public static CounselorTextProvider Instance => _instance ?? (_instance = IoCSetup.Resolve<CounselorTextProvider>());
	public override string SpellPowerItemsPanelCaption => Language.Advisor.PurchaseShamansPower;
	public override string SpellPowerBarTitle => Language.Advisor.ShamansPower;
	/// <summary>
	/// The localized format's {0} is replaced by the literal text "[b][FFE49C]{0}[-][/b]", so the
	/// result still holds a {0} placeholder, now wrapped in those tags, for a later string.Format
	/// to fill.
	/// </summary>
	public override string SpellPowerBarInfoFormat => string.Format(Language.Advisor.YouCanIncreasePowerUpAdvisorUnitsItems, "[b][FFE49C]{0}[-][/b]");
	public override string ExpItemsPanelCaption => Language.Advisor.PurchaseShamansExperience;
	public override string ExpBarTitle => Language.Advisor.ShamansExperience;
	public override string EnergyAlertText1 => Language.Advisor.MaximumAmountPowerShaman;
	public override string EnergyAlertText2 => "Counselor: @Message.BuyEnergyItemCantHaveEffect@";
	public override string EnergyAlertText3 => "Counselor: @Language.Message.BuyEnergyItemWhatever@";
	public override string HumanBusyHint => Language.Advisor.AdvosorInMarch;
	public override string MonsterNotEnoughEnergyCaption => Language.Advisor.NotEnoughPowerCaption;
	public override string MonsterNotEnoughSkillsToHitMessage => Language.Advisor.AdvisorNotEnoughSkillsToHitSpirits;
	public override string MonsterOtherKingdomCaption => Language.Advisor.ExpulsionOfSpiritImpossible;
	public override string MonsterOtherKingdomText => Language.Advisor.ExpulsionOfSpiritImpossible_Text;
	public override string MonsterSerialAttackIncreaseStatsText => Language.Advisor.SeriesAttackSpiritIncreasesDamageShaman;
	public override string MonsterAccessMaterialInLair => Language.Runes_Dialog.PossibleFragmentsRunes;
	public override string MonsterForAttackNeedKnowledge => Language.Advisor.ExpelThiSpiritNecessaryStudyKnowledge;
	public override string MonsterEnergy100Through => Language.Advisor.RestorePower;
	public override string MonsterMaxEnergyRestore => Language.Advisor.MaximumPowerReached;
	public override string MonsterFightInProcess => Language.Advisor.ShamanBanishingGhos;
	public override string MonsterDestroedCaption => Language.Advisor.SpiritIsBanishCaption;
	public override string MonsterKilled => Language.Advisor.InvaderAdvisorWasExpelled;
	public override string ReportDetailsExpanded => Language.Advisor.HideAdvisorBonuses;
	public override string ReportDetailsNotExpanded => Language.Advisor.ShowAdvisorBonuses;
	public override string ReportNotEnoughSkillsText => Language.Advisor.AdvisorNotEnoughSkillsToHitSpirits;
	/// <summary>
	/// useShort is ignored here because only one name table exists. The null test uses SimpleJson's
	/// node comparison, and a missing id yields its key path, for example id 5 gives
	/// "Advisor.Skills_Name[5]".
	/// </summary>
	public override string GetSkillName(int skillId, bool useShort)
	{
		JSONNode jSONNode = Language.Advisor.Skills_Name[skillId];
		return (!(jSONNode != null)) ? $"Advisor.Skills_Name[{skillId}]" : jSONNode.Value;
	}
	public override string GetSkillDescription(int skillId, bool useShort)
	{
		JSONNode jSONNode = null;
		// The short and full descriptions come from separate tables indexed by the same skill id.
		jSONNode = (useShort ? Language.Advisor.Skills_Description_Short[skillId] : Language.Advisor.Skills_Description[skillId]);
		// When the chosen node is missing, the returned key path names the table that was actually
		// searched, for example useShort with id 3 gives "Advisor.Skills_Description_Short[3]".
		return (!(jSONNode != null)) ? ((!useShort) ? $"Advisor.Skills_Description[{skillId}]" : $"Advisor.Skills_Description_Short[{skillId}]") : jSONNode.Value;
	}
	public override string ArmorEquipButton => Language.Advisor.EquipShaman_btn;
	public override string ArmorTakeOffButton => Language.Advisor.RemoveFromShaman_btn;
	public override string CannotChangeArmorWhileHumanBusyAlert => Language.Message.ImpossiblePutThingOnWhileShamanOnMarch;
	public override string ArmorEquippedOnBusyHumanWarning => Language.Forge_Dialog.EquippedOnTheShamanOutOfTheTown;
	public override string ArmorRequiredLevelLabel => Language.Advisor.Shamanlevel;
	public override string SkillRequirementText => Language.Advisor.RequirementsForUpgradingAdvisorsSkillToLevelN;
	public override string SkillImprovementCaption => Language.Advisor.AdvisorSkillImprovementToLevel;
	public override string PointsOfSkillsText => Language.Advisor.DoctrinePointsWithColon;
}
