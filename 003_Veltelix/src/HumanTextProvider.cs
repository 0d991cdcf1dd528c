/*
 * Declares every localized text the human screens need as abstract members, which concrete
 * providers such as HeroTextProvider fill from their own Language tables. It derives from the
 * EZData Context class.
 */
using EZData;

public abstract class HumanTextProvider : Context
{
	public abstract string SpellPowerItemsPanelCaption { get; }

	public abstract string SpellPowerBarTitle { get; }

	/// <summary>
	/// HeroTextProvider returns this with a literal {0} placeholder still in it, to be formatted
	/// with the value.
	/// </summary>
	public abstract string SpellPowerBarInfoFormat { get; }


	public abstract string ExpItemsPanelCaption { get; }

	public abstract string ExpBarTitle { get; }


	public abstract string EnergyAlertText1 { get; }

	public abstract string EnergyAlertText2 { get; }

	public abstract string EnergyAlertText3 { get; }


	public abstract string HumanBusyHint { get; }


	public abstract string MonsterNotEnoughEnergyCaption { get; }

	public abstract string MonsterNotEnoughSkillsToHitMessage { get; }

	public abstract string MonsterOtherKingdomCaption { get; }

	public abstract string MonsterOtherKingdomText { get; }

	public abstract string MonsterSerialAttackIncreaseStatsText { get; }

	public abstract string MonsterAccessMaterialInLair { get; }

	public abstract string MonsterForAttackNeedKnowledge { get; }

	public abstract string MonsterEnergy100Through { get; }

	public abstract string MonsterMaxEnergyRestore { get; }

	public abstract string MonsterFightInProcess { get; }

	public abstract string MonsterDestroedCaption { get; }

	public abstract string MonsterKilled { get; }
	
	public abstract string ReportDetailsExpanded { get; }

	public abstract string ReportDetailsNotExpanded { get; }

	public abstract string ReportNotEnoughSkillsText { get; }


	/// <summary>
	/// useShort asks for the shorter form. skillId indexes the provider's name or description
	/// tables.
	/// </summary>
	public abstract string GetSkillName(int skillId, bool useShort);

	public abstract string GetSkillDescription(int skillId, bool useShort);


	/// <summary>
	/// These are the texts for equipping armor on a human, including the alerts for when that human
	/// is busy.
	/// </summary>
	public abstract string ArmorEquipButton { get; }

	public abstract string ArmorTakeOffButton { get; }

	public abstract string CannotChangeArmorWhileHumanBusyAlert { get; } 

	public abstract string ArmorEquippedOnBusyHumanWarning { get; }

	public abstract string ArmorRequiredLevelLabel { get; }
	
	public abstract string SkillRequirementText { get; }

	public abstract string SkillImprovementCaption { get; }

	public abstract string PointsOfSkillsText { get; }
}
