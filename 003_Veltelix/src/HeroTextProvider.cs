
/// <summary>
/// Supplies hero-specific localized strings for the shared human screens, mapping each abstract
/// text of HumanTextProvider to an entry in the Language tables. The single instance is resolved
/// from the IoC container on first access and cached in a static field. Skill names and
/// descriptions are looked up by skill id, with a shorter form for the skill tree.
/// </summary>
public class HeroTextProvider : HumanTextProvider
{
	private static HeroTextProvider _instance;

	/// <summary>
	/// The first read resolves and stores the provider. Later reads return the stored object
	/// without going back to the container.
	/// </summary>
	public static HeroTextProvider Instance => _instance ?? (_instance = IoCSetup.Resolve<HeroTextProvider>());

	public override string SpellPowerItemsPanelCaption => Language.ItemsOfResourseReplenishment_Dialog.Win_Name_Hero_Energy;

	public override string SpellPowerBarTitle => Language.PalaceWarrior_Dialog.EnergyOfHero;

	/// <summary>
	/// Formats the template's first placeholder with bold, coloured markup that itself contains a
	/// literal {0}. Callers must therefore format the result again with the actual value.
	/// </summary>
	public override string SpellPowerBarInfoFormat => string.Format(Language.Message.EnergyLevelIncreasedUnitsMeansArticlesTheEnergyHero, "[b][FFE49C]{0}[-][/b]");

	public override string ExpItemsPanelCaption => Language.PalaceWarrior_BuyHeroExperience_Screen.Win_Name;

	public override string ExpBarTitle => Language.RewardForBuildingsImprovement.HeroXp;

	/// <summary>
	/// These three alert texts come from the Message table and refer to the hero's energy being
	/// full.
	/// </summary>
	public override string EnergyAlertText1 => Language.Message.HeroHaveMaxEnergy;

	public override string EnergyAlertText2 => Language.Message.BuyEnergyItemCantHaveEffect;

	public override string EnergyAlertText3 => Language.Message.BuyEnergyItemWhatever;

	public override string HumanBusyHint => Language.Attack_Dialog.HeroOrDoubleOnMarch;

	/// <summary>
	/// The monster texts are taken from the invaders report tables.
	/// </summary>
	public override string MonsterNotEnoughEnergyCaption => Language.InvadersReport_Dialog.NotEnoughEnergy;

	public override string MonsterNotEnoughSkillsToHitMessage => Language.InvadersReport_Dialog.HeroNotEnoughSkillsToHitInvaders;

	public override string MonsterOtherKingdomCaption => Language.InvadersReport_Dialog.CannotAttackInvaders;

	public override string MonsterOtherKingdomText => Language.InvadersReport_Dialog.HeroCannotAttackInvaderInAnotherKingdom;

	public override string MonsterSerialAttackIncreaseStatsText => Language.InvadersReport_Dialog.SerialAttackIncreaseStats;

	public override string MonsterAccessMaterialInLair => Language.InvadersReport_Dialog.AccessMaterialInLair;

	public override string MonsterForAttackNeedKnowledge => Language.InvadersReport_Dialog.ForAttackNeedKnowledge;

	public override string MonsterEnergy100Through => Language.InvadersReport_Dialog.RestoreTime;

	public override string MonsterMaxEnergyRestore => Language.InvadersReport_Dialog.MaxEnergyRestore;

	public override string MonsterFightInProcess => Language.InvadersReport_Dialog.HeroFigthWithInvaders;

	public override string MonsterDestroedCaption => Language.InvadersReport_Dialog.InvadersDestroyed;

	public override string MonsterKilled => Language.Message.InvaderHasAlreadyBeenKilled;

	/// <summary>
	/// Expanded shows the hide label and collapsed shows the show label, so the caption offers the
	/// opposite action.
	/// </summary>
	public override string ReportDetailsExpanded => Language.ReportsMoreDetailed_Dialogs.HideHeroBonus;

	public override string ReportDetailsNotExpanded => Language.ReportsMoreDetailed_Dialogs.ShowHeroBonus;

	/// <summary>
	/// This is the same Language entry as MonsterNotEnoughSkillsToHitMessage.
	/// </summary>
	public override string ReportNotEnoughSkillsText => Language.InvadersReport_Dialog.HeroNotEnoughSkillsToHitInvaders;

	/// <summary>
	/// useShort picks the skill-tree name table. Both tables are indexed by skill id and cast to
	/// string.
	/// </summary>
	public override string GetSkillName(int skillId, bool useShort)
	{
		return (string)(useShort ? Language.Hero_Skills.Name_ForSkillTree[skillId] : Language.Hero_Skills.Name[skillId]);
	}

	public override string GetSkillDescription(int skillId, bool useShort)
	{
		// useShort picks the short description table, indexed by skill id like the names.
		return (string)(useShort ? Language.Hero_Skills.Description_short[skillId] : Language.Hero_Skills.Description[skillId]);
	}

	/// <summary>
	/// The armor texts name the hero as the wearer. The busy-hero variants refer to the hero being
	/// away on a march.
	/// </summary>
	public override string ArmorEquipButton => Language.Common.EquipHero;

	public override string ArmorTakeOffButton => Language.Common.TakeOffFromHero;

	public override string CannotChangeArmorWhileHumanBusyAlert => Language.Message.ImpossiblePutThingOnWhileHeroOnMarch;

	public override string ArmorEquippedOnBusyHumanWarning => Language.Forge_Dialog.EquippedOnTheHeroWhoIsOutOfTheTown;

	public override string ArmorRequiredLevelLabel => Language.Forge_Dialog.HeroLevel;

	/// <summary>
	/// These texts come from the skill upgrade screen table.
	/// </summary>
	public override string SkillRequirementText => Language.PalaceWarrior_AnySkill_Screen.RequirementsForUpgradingSkillUpToLevelN;

	public override string SkillImprovementCaption => Language.PalaceWarrior_AnySkill_Screen.ImprovementOfSkillUpToLevel;

	public override string PointsOfSkillsText => Language.PalaceWarrior_AnySkill_Screen.PointsOfSkills;
}
