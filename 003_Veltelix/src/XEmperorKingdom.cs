/*
 * Supplies localized strings as read-only properties, each of which looks up one fixed key in the
 * static Language.listId table and casts the entry to string. No string property stores its
 * result, so the text returned always matches what the table holds at the moment of the read.
 * Titles_Name is the one exception: on its first read it builds a JSONArray from eight keys
 * through Language.AddRange and keeps it in a private field for every later read. Reads only work
 * once Language.listId holds the keys used here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJson;
/// <summary>
/// An instance carries only the Titles_Name cache, so two instances build and keep separate arrays
/// while every string property of both reads the same static table.
/// </summary>
public class XEmperorKingdom
{
	/// <summary>
	/// Null until Titles_Name is first read; after that it holds the array Titles_Name returns, and
	/// nothing in the class resets it.
	/// </summary>
	private JSONArray _Titles_Name;
	/// <summary>
	/// Reading this looks up key id16979 and returns the entry cast to string. Every string
	/// property in the class repeats this with its own key and reads the table again on each
	/// access, so an entry changed in the table shows up on the next read.
	/// </summary>
	public string BonusesRulerJotunheimCaption{get{return (string)Language.listId["id16979"];}}
	/// <summary>
	/// Related names do not get adjacent keys: this reads id16981, GiftsRulerBtn further down takes
	/// id16982, and BonusesRulerJotunheimCaption_RulerTakeBonuses reads id16983.
	/// </summary>
	public string BonusesRulerJotunheimCaption_Bonuses{get{return (string)Language.listId["id16981"];}}
	public string AsRewardGetSpecialBonuses{get{return (string)Language.listId["id17186"];}}
	public string GloryRulerJotunheim{get{return (string)Language.listId["id16607"];}}
	public string GloryRulerJotunheim_Parameter{get{return (string)Language.listId["id17185"];}}
	public string TransferBtn{get{return (string)Language.listId["id16620"];}}
	public string RulerJotunheimPlayer{get{return (string)Language.listId["id16692"];}}
	public string RulerJotunheimWillDeterminedByResultsEndBT{get{return (string)Language.listId["id17241"];}}
	public string ThroneJotunheimCapturedEnemySendSpiesAssautAttack{get{return (string)Language.listId["id16650"];}}
	public string ThroneJotunheimCapturedEnemyJarl{get{return (string)Language.listId["id16691"];}}
	public string TransferThrone{get{return (string)Language.listId["id16649"];}}
	public string TransferThroneJotunheim{get{return (string)Language.listId["id16638"];}}
	public string PlayersWhoCapturedThroneJotunheimInCompetition{get{return (string)Language.listId["id16622"];}}
	/// <summary>
	/// This property and the next three read id16616, id17475, id16618 and id16619, while id16617
	/// belongs to Spies much further down, so nearby declarations are no guide to nearby keys.
	/// </summary>
	public string TotalNumberTroopsOnDefenseThroneJotunheim{get{return (string)Language.listId["id16616"];}}
	public string NumberJarlsAttackingThrone{get{return (string)Language.listId["id17475"];}}
	public string TroopsClanMembersOnDefenseThroneJotunheim{get{return (string)Language.listId["id16618"];}}
	public string TroopsStartDefThroneJotunheimAfterPass{get{return (string)Language.listId["id16619"];}}
	public string UniqueImageHeroGivesSpecialBonusesRulesJotunheim{get{return (string)Language.listId["id17118"];}}
	/// <summary>
	/// The four AboutJotunheim_Caption properties read the consecutive keys id16659 through id16662
	/// in declaration order.
	/// </summary>
	public string AboutJotunheim_Caption{get{return (string)Language.listId["id16659"];}}
	public string AboutJotunheim_Caption_CurrentComp{get{return (string)Language.listId["id16660"];}}
	public string AboutJotunheim_Caption_ClanRuler{get{return (string)Language.listId["id16661"];}}
	public string AboutJotunheim_Caption_Winners{get{return (string)Language.listId["id16662"];}}
	public string CapturingThroneJotunheim{get{return (string)Language.listId["id16641"];}}
	/// <summary>
	/// The Status_ texts read id16636, id16635 and id16637, so declaration order does not follow
	/// key order, and a caller picks among them by property name.
	/// </summary>
	public string Status_CapturedByYou{get{return (string)Language.listId["id16636"];}}
	public string Status_NotCaptured{get{return (string)Language.listId["id16635"];}}
	public string Status_Captured{get{return (string)Language.listId["id16637"];}}
	public string DurationCapture{get{return (string)Language.listId["id16632"];}}
	public string ClansmenInJotunheim{get{return (string)Language.listId["id16639"];}}
	public string EnemyJarl{get{return (string)Language.listId["id16642"];}}
	/// <summary>
	/// This fourth status text reads id16640 and is declared apart from the other three.
	/// </summary>
	public string Status_Unavailable{get{return (string)Language.listId["id16640"];}}
	public string YouCantBeInIronForestIfYouHaveActivShieldIsMoveDrop{get{return (string)Language.listId["id16602"];}}
	public string BattleOfThrone_GlobalMap{get{return (string)Language.listId["id16601"];}}
	public string BattleOfThrone_Colon{get{return (string)Language.listId["id17704"];}}
	public string BattleOfThrone_Discription{get{return (string)Language.listId["id17001"];}}
	public string BattleOfThrone_Discription_Competition{get{return (string)Language.listId["id17128"];}}
	public string InJotunheim{get{return (string)Language.listId["id16604"];}}
	public string InHomeKingdomWithoutColonies{get{return (string)Language.listId["id16605"];}}
	public string Rulers{get{return (string)Language.listId["id16631"];}}
	public string PreviousRulers{get{return (string)Language.listId["id16633"];}}
	public string TimeLimitText{get{return (string)Language.listId["id17135"];}}
	/// <summary>
	/// The four Decrees_Tab properties read id17126, id17127, id17129 and id17130; id17128, which
	/// falls between them, belongs to BattleOfThrone_Discription_Competition above.
	/// </summary>
	public string Decrees_Tab{get{return (string)Language.listId["id17126"];}}
	public string Decrees_Tab_Text{get{return (string)Language.listId["id17127"];}}
	public string Decrees_Tab_NotIssued{get{return (string)Language.listId["id17129"];}}
	public string Decrees_Tab_IssuedForKingdom{get{return (string)Language.listId["id17130"];}}
	public string RulersDecree{get{return (string)Language.listId["id17122"];}}
	public string PublishDecreeBtn{get{return (string)Language.listId["id17123"];}}
	public string JarlInJotunheimYouCantSendReinforcements{get{return (string)Language.listId["id17261"];}}
	public string PublishDecreeCaption{get{return (string)Language.listId["id17131"];}}
	public string PublishDecreeCaption_For{get{return (string)Language.listId["id17132"];}}
	public string PublishBtn{get{return (string)Language.listId["id17133"];}}
	public string BecameRulerJotunheim{get{return (string)Language.listId["id16606"];}}
	public string IfYouInactivInJotunheimTwoHoursCityTransferredHome{get{return (string)Language.listId["id16608"];}}
	/// <summary>
	/// Privilege and its three Text properties read id17188 through id17191, and the two
	/// ContactWithCompanyPepresentative_Notice texts continue that run with id17192 and id17193.
	/// </summary>
	public string Privilege{get{return (string)Language.listId["id17188"];}}
	public string Privilege_Text1{get{return (string)Language.listId["id17189"];}}
	public string Privilege_Text2{get{return (string)Language.listId["id17190"];}}
	public string Privilege_Text3{get{return (string)Language.listId["id17191"];}}
	public string ContactWithCompanyPepresentative_Notice_Text1{get{return (string)Language.listId["id17192"];}}
	public string ContactWithCompanyPepresentative_Notice_Text2{get{return (string)Language.listId["id17193"];}}
	public string UniqueTrophies{get{return (string)Language.listId["id17187"];}}
	public string JotunheimWillSoonBeRevealedYourGaze{get{return (string)Language.listId["id17303"];}}
	public string CaptureThroneHoldLongerBecomeRulerJotunheim{get{return (string)Language.listId["id16647"];}}
	/// <summary>
	/// KingdomAppointedTitleCaption and its three variants read id17137 through id17140, and the
	/// two VictoryBattleThroneCaption properties continue with id17141 and id17142.
	/// </summary>
	public string KingdomAppointedTitleCaption{get{return (string)Language.listId["id17137"];}}
	public string KingdomAppointedTitleCaption_Text{get{return (string)Language.listId["id17138"];}}
	public string KingdomAppointedTitleCaption_TimeLimit{get{return (string)Language.listId["id17139"];}}
	public string KingdomAppointedTitleCaption_TimeAction{get{return (string)Language.listId["id17140"];}}
	public string VictoryBattleThroneCaption{get{return (string)Language.listId["id17141"];}}
	public string VictoryBattleThroneCaption_Bonus{get{return (string)Language.listId["id17142"];}}
	public string BonusesRulerJotunheimCaption_RulerTakeBonuses{get{return (string)Language.listId["id16983"];}}
	public string HurrySpiritsWillSoonDisappear{get{return (string)Language.listId["id17136"];}}
	public string RulerJotunheimReceivesBonusesOpportunities{get{return (string)Language.listId["id17144"];}}
	public string BattleForThroneWillCompletedBy{get{return (string)Language.listId["id16648"];}}
	public string SubTab_ChestsGifts{get{return (string)Language.listId["id17146"];}}
	public string YouDontHaveAnyCoffersGifts{get{return (string)Language.listId["id17147"];}}
	public string GiftsRulerBtn{get{return (string)Language.listId["id16982"];}}
	public string CapturedThrone{get{return (string)Language.listId["id17270"];}}
	public string BattleThroneOver{get{return (string)Language.listId["id17143"];}}
	public string YouCanGetJotunheimWhenBTBegins{get{return (string)Language.listId["id17240"];}}
	public string NeedRelocateTownJotunheimIfYouBattleThrone{get{return (string)Language.listId["id16700"];}}
	public string BattleThroneEndsFiveMinutesYouCantRelocateHere{get{return (string)Language.listId["id17242"];}}
	/// <summary>
	/// The four GiftsFromRulerJotunheim_Caption properties read the consecutive keys id16611
	/// through id16614.
	/// </summary>
	public string GiftsFromRulerJotunheim_Caption{get{return (string)Language.listId["id16611"];}}
	public string GiftsFromRulerJotunheim_Caption_YouReceived{get{return (string)Language.listId["id16612"];}}
	public string GiftsFromRulerJotunheim_Caption_Got{get{return (string)Language.listId["id16613"];}}
	public string GiftsFromRulerJotunheim_Caption_Send{get{return (string)Language.listId["id16614"];}}
	public string TronJotunheim_Discription{get{return (string)Language.listId["id17119"];}}
	public string MonsterAttackPlayer{get{return (string)Language.listId["id17117"];}}
	public string FightMonstersYouNeedMoveCityJotunheim{get{return (string)Language.listId["id17002"];}}
	public string GiftsRuler_Tab{get{return (string)Language.listId["id17145"];}}
	public string SelectKingdomTitle{get{return (string)Language.listId["id17249"];}}
	public string KingdomTitles{get{return (string)Language.listId["id17248"];}}
	/// <summary>
	/// Built lazily: the first read creates an empty JSONArray, stores it in _Titles_Name and
	/// passes it to Language.AddRange along with a comma-separated key list, which AddRange uses to
	/// fill it. Later reads return that stored instance without touching the table.
	/// </summary>
	public JSONArray Titles_Name{get{
		// A non-null field means the array was already built. Because the same instance comes back
		// every time, a caller that adds to or removes from it changes what every later read on
		// this object sees.
		if(null!=_Titles_Name)return _Titles_Name;
			// The field is set before AddRange runs, so if AddRange throws, the field is already
			// non-null and later reads return the array as AddRange left it instead of filling it
			// again.
			_Titles_Name=new JSONArray();
		// The list holds eight ids, id16682 followed by id17225 through id17231. Language.AddRange
		// decides how the string is split and what each element becomes.
		Language.AddRange(_Titles_Name,"id16682,id17225,id17226,id17227,id17228,id17229,id17230,id17231");return _Titles_Name;}}

	public string RulerJotunheim_Profile{get{return (string)Language.listId["id16610"];}}
	public string Ruler{get{return (string)Language.listId["id16677"];}}
	public string InJotunheimColon{get{return (string)Language.listId["id17178"];}}
	public string DescriptionPersonalCompetition_Kill{get{return (string)Language.listId["id17177"];}}
	public string DescriptionClanCompetition_Kill{get{return (string)Language.listId["id17180"];}}
	public string NameKingdom{get{return (string)Language.listId["id16599"];}}
	public string Spies{get{return (string)Language.listId["id16617"];}}
	public string DesignationInChat_Ruler{get{return (string)Language.listId["id16609"];}}
	/// <summary>
	/// The report texts are declared out of key order: TotalLossPower is id17349, this one id17350,
	/// Report_LossDefenders id17351, Report_LossAttackers id17352 and
	/// Report_BattlesSignificantLossesTroops id17353.
	/// </summary>
	public string Report_TotalNumberTroopsArea{get{return (string)Language.listId["id17350"];}}
	public string Report_LossAttackers{get{return (string)Language.listId["id17352"];}}
	public string YouCapturedThroneJotunheim{get{return (string)Language.listId["id16689"];}}
	public string Report_LossDefenders{get{return (string)Language.listId["id17351"];}}
	public string Report_BattlesSignificantLossesTroops{get{return (string)Language.listId["id17353"];}}
	public string TotalLossPower{get{return (string)Language.listId["id17349"];}}
	/// <summary>
	/// These six properties pair a caption with its _Text body on consecutive keys, id16666 through
	/// id16671, with the caption first in each pair.
	/// </summary>
	public string Report_YouCaptured{get{return (string)Language.listId["id16666"];}}
	public string Report_YouCaptured_Text{get{return (string)Language.listId["id16667"];}}
	public string Report_YouNotKeep{get{return (string)Language.listId["id16668"];}}
	public string Report_YouNotKeep_Text{get{return (string)Language.listId["id16669"];}}
	public string Report_YourMembersCartured{get{return (string)Language.listId["id16670"];}}
	public string Report_YourMembersCartured_Text{get{return (string)Language.listId["id16671"];}}

	public string YouCanTransferThroneJotunheimYoursMemberIfReinforHave{get{return (string)Language.listId["id16672"];}}
	public string YouCantTransferThroneJotunheimYoursMemberNotIfReinforHave{get{return (string)Language.listId["id16976"];}}
	public string ThroneJotunheimWasCapturedBy{get{return (string)Language.listId["id16690"];}}
	public string ThroneJotunheimIsNotCaptured{get{return (string)Language.listId["id16643"];}}
	public string YouWinCompetition{get{return (string)Language.listId["id16644"];}}
	public string YouLostCompetition{get{return (string)Language.listId["id16645"];}}
	public string AwardsWinningCompetition{get{return (string)Language.listId["id16974"];}}
	public string AwardsWinningCompetition_WhenGet{get{return (string)Language.listId["id16975"];}}
	public string InformationAboutJarleUnavailable_Report{get{return (string)Language.listId["id16646"];}}
	public string InformationAboutItem_WantGet{get{return (string)Language.listId["id16687"];}}
	public string InformationAboutItem{get{return (string)Language.listId["id16686"];}}
	public string ActionImpossibleMoveJotunheimMustBeHomeKingdom{get{return (string)Language.listId["id16685"];}}
	/// <summary>
	/// The four RelocationConditionsCaption properties read id16696 through id16699, and
	/// NeedRelocateTownJotunheimIfYouBattleThrone above continues the run with id16700.
	/// </summary>
	public string RelocationConditionsCaption{get{return (string)Language.listId["id16696"];}}
	public string RelocationConditionsCaption_IfYouDo{get{return (string)Language.listId["id16697"];}}
	public string RelocationConditionsCaption_IfYouDo_Task1{get{return (string)Language.listId["id16698"];}}
	public string RelocationConditionsCaption_IfYouDo_Task2{get{return (string)Language.listId["id16699"];}}
	public string ThroneJotunheimNotCaptured{get{return (string)Language.listId["id16688"];}}
	public string YouCantRelocateTownJotunheimNeedReturnHome{get{return (string)Language.listId["id17293"];}}
	public string YouCannotRelocateTownToJotunheim{get{return (string)Language.listId["id17290"];}}
	public string YouNeedBeClanMemberTakePartBattleThrone{get{return (string)Language.listId["id17287"];}}
	public string OnlyMembersClanCanAttackThroneJotunheim{get{return (string)Language.listId["id17298"];}}
	public string OnlyMembersClanCanSendScoutsThroneJotunheim{get{return (string)Language.listId["id17299"];}}
	public string YouCannotViewClansListWhileJotunheim{get{return (string)Language.listId["id17278"];}}
	public string ExpectSoonResultsCompetitionWillAppearHere{get{return (string)Language.listId["id17279"];}}
	public string UniqueImageHero{get{return (string)Language.listId["id16695"];}}
	public string RulerJotunheimSet_Tab{get{return (string)Language.listId["id16693"];}}
	public string RulerJotunheimSet_Reward{get{return (string)Language.listId["id16694"];}}
	public string GiftsJarlCaption{get{return (string)Language.listId["id16621"];}}
	public string GiftsJarlCaption_Text{get{return (string)Language.listId["id16980"];}}
	public string GiftsJarlCaption_Text_UserID{get{return (string)Language.listId["id16984"];}}
	public string YouCanPlaceCityJotunheimIronForest{get{return (string)Language.listId["id16679"];}}
	public string UseItemMoveCityPlaceTimeLegendaryCompetition{get{return (string)Language.listId["id16684"];}}
	public string RulerSet_Caption{get{return (string)Language.listId["id17232"];}}
	public string RulerSet_Caption_Text{get{return (string)Language.listId["id17233"];}}
	public string GiftsGovernorJotunheim_Caption{get{return (string)Language.listId["id16673"];}}
	public string GiftsGovernorJotunheim_Caption_Text{get{return (string)Language.listId["id16675"];}}
	public string UseItemMoveJotunheim{get{return (string)Language.listId["id17257"];}}
	public string UseItemReturnFromJotunheim{get{return (string)Language.listId["id17258"];}}
	public string YouCannotApplyThisItemWhileJotunheim{get{return (string)Language.listId["id17259"];}}
	public string YouCannotApplyThisItemWhileEnemyKingdom{get{return (string)Language.listId["id17260"];}}
	public string LegendaryCompetitionNotActiveYouCantRelocate{get{return (string)Language.listId["id17262"];}}
	/// <summary>
	/// The three Mail_ texts read id17213, id17204 and id17244, so they are neither consecutive nor
	/// in key order.
	/// </summary>
	public string Mail_HoldLongYouCanToWin{get{return (string)Language.listId["id17213"];}}
	public string Mail_YourKingdomReceivesBonuses{get{return (string)Language.listId["id17204"];}}
	public string Mail_CitiesPlayerInJotunheimMovedHome{get{return (string)Language.listId["id17244"];}}
	public string AttentionInIronForestShielFall{get{return (string)Language.listId["id16680"];}}
	public string OnslaughtCanceledLegendaryCompetitionEndBeforeTroopsSent{get{return (string)Language.listId["id17336"];}}
	public string YourClansmanCouldntHold{get{return (string)Language.listId["id17337"];}}
	public string CompetitionOverYouCanViewKingJotunheimKingdom{get{return (string)Language.listId["id17292"];}}
	public string YouDontHaveTroopsGarrisonsClansmenActiveMarches{get{return (string)Language.listId["id17305"];}}
	public string SendingTroopFailedMaximumMumber{get{return (string)Language.listId["id17304"];}}
	public string WindowsDestinationTitleKingdom_Text{get{return (string)Language.listId["id17860"];}}
	/// <summary>
	/// InformationTabGifts_Text1 through Text4 read the consecutive keys id17250 through id17253.
	/// </summary>
	public string InformationTabGifts_Text1{get{return (string)Language.listId["id17250"];}}
	public string InformationTabGifts_Text2{get{return (string)Language.listId["id17251"];}}
	public string InformationTabGifts_Text3{get{return (string)Language.listId["id17252"];}}
	public string InformationTabGifts_Text4{get{return (string)Language.listId["id17253"];}}
	/// <summary>
	/// This last property reads id17268. As everywhere in the class, the key is fixed in code, so
	/// changing the shown text means changing the table entry rather than this class.
	/// </summary>
	public string AreYouSureWantRelocateTownJotunheim{get{return (string)Language.listId["id17268"];}}
}
