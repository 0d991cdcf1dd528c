/*
 * Gives named, read-only access to a long list of strings, each fetched from the static
 * Language.listId table under a hard-coded "id" key every time its getter runs. The class holds no
 * fields, so all instances behave the same. A change to the table shows up on the next read
 * without recreating the object. Getters are sorted by name, while their keys are out of order and
 * fall into several separate numeric spans. The key for a given property therefore has to be read
 * at its getter rather than guessed from its neighbours.
 */
using UnityEngine;
using Braredex.Vikings.Server.API;

/// <summary>
/// Adding an entry means adding one more getter of the same shape with its own key; no getter
/// depends on another, so nothing else has to change.
/// </summary>
public class XHelpForWindow {
    public XHelpForWindow() {
    }

    /// <summary>
    /// ArmorGetMoreGemsAndRunes reads id13708, while most getters around it read keys between
    /// id12705 and id12886; only the alphabetical order puts them side by side.
    /// </summary>
    public string ArmorGetMoreGemsAndRunes {
        get {
            return (string)Language.listId["id13708"];
        }
    }

    public string Bank {
        get {
            return (string)Language.listId["id12721"];
        }
    }

    public string BankLucrativeOffer {
        get {
            return (string)Language.listId["id12722"];
        }
    }

    public string Barracks {
        get {
            return (string)Language.listId["id12736"];
        }
    }

    public string BarracksUnitInfo {
        get {
            return (string)Language.listId["id12737"];
        }
    }

    public string Boosts {
        get {
            return (string)Language.listId["id12729"];
        }
    }

    public string BuildingConstruction {
        get {
            return (string)Language.listId["id12731"];
        }
    }

    public string BuildingConstructionMenu {
        get {
            return (string)Language.listId["id12730"];
        }
    }

    public string BuyResourcesBuy {
        get {
            return (string)Language.listId["id12732"];
        }
    }

    public string Chat {
        get {
            return (string)Language.listId["id12738"];
        }
    }

    public string ChatPlayerInfo {
        get {
            return (string)Language.listId["id12739"];
        }
    }

    /// <summary>
    /// The Clan getters mostly read keys from id12707 to id12720, but ClanMemberReinforcement reads
    /// id13811 and ClanTabClan reads id12884, so a name group does not map to one contiguous key
    /// range.
    /// </summary>
    public string Clan {
        get {
            return (string)Language.listId["id12707"];
        }
    }

    public string ClanAdmission {
        get {
            return (string)Language.listId["id12715"];
        }
    }

    public string ClanChangeClanName {
        get {
            return (string)Language.listId["id12716"];
        }
    }

    public string ClanChangeDescription {
        get {
            return (string)Language.listId["id12718"];
        }
    }

    public string ClanChangeShield {
        get {
            return (string)Language.listId["id12709"];
        }
    }

    /// <summary>
    /// The ClanCity_ getters draw on two separate clusters, id13593 to id13599 and id13807 to
    /// id13810, and the name after the prefix does not show which cluster a getter uses.
    /// </summary>
    public string ClanCity_ArmsGuild {
        get {
            return (string)Language.listId["id13807"];
        }
    }

    public string ClanCity_BrewersYard {
        get {
            return (string)Language.listId["id13595"];
        }
    }

    public string ClanCity_HouseofJarls {
        get {
            return (string)Language.listId["id13599"];
        }
    }

    public string ClanCity_ResourceStorage {
        get {
            return (string)Language.listId["id13596"];
        }
    }

    public string ClanCity_ShamansResidence {
        get {
            return (string)Language.listId["id13593"];
        }
    }

    public string ClanCity_StatisticsMilitary {
        get {
            return (string)Language.listId["id13809"];
        }
    }

    public string ClanCity_StatisticsValleyOfAesir {
        get {
            return (string)Language.listId["id13810"];
        }
    }

    public string ClanCity_SupremeThing {
        get {
            return (string)Language.listId["id13594"];
        }
    }

    public string ClanCreateShield {
        get {
            return (string)Language.listId["id12717"];
        }
    }

    public string ClanEnemyFromList {
        get {
            return (string)Language.listId["id12720"];
        }
    }

    public string ClanHelpMembes {
        get {
            return (string)Language.listId["id12710"];
        }
    }

    public string ClanItemBuy {
        get {
            return (string)Language.listId["id12712"];
        }
    }

    public string ClanMemberReinforcement {
        get {
            return (string)Language.listId["id13811"];
        }
    }

    public string ClanMenuMember {
        get {
            return (string)Language.listId["id12713"];
        }
    }

    public string ClanMenuMemberMakeLider {
        get {
            return (string)Language.listId["id12719"];
        }
    }

    public string ClanStore {
        get {
            return (string)Language.listId["id12711"];
        }
    }

    public string ClanTabClan {
        get {
            return (string)Language.listId["id12884"];
        }
    }

    public string ClanTitleMember {
        get {
            return (string)Language.listId["id12714"];
        }
    }

    public string ClanWriteMessage {
        get {
            return (string)Language.listId["id12708"];
        }
    }

    public string CuponActivation {
        get {
            return (string)Language.listId["id12744"];
        }
    }

    public string CuponAward {
        get {
            return (string)Language.listId["id12745"];
        }
    }

    public string Daily {
        get {
            return (string)Language.listId["id12747"];
        }
    }

    public string DailyFarmResoucesAll {
        get {
            return (string)Language.listId["id12746"];
        }
    }

    /// <summary>
    /// EmptySlotBuildInClanCity reads id14184. Together with SpySendingToLocation (id14183) and
    /// TroopsSendingToResourses (id14059), it forms a small span of keys whose getters sit far
    /// apart in this file because of name order.
    /// </summary>
    public string EmptySlotBuildInClanCity {
        get {
            return (string)Language.listId["id14184"];
        }
    }

    public string Forge {
        get {
            return (string)Language.listId["id12725"];
        }
    }

    public string ForgeCreateItem {
        get {
            return (string)Language.listId["id12724"];
        }
    }

    public string ForgeListMaterial {
        get {
            return (string)Language.listId["id12726"];
        }
    }

    public string ForgeStash {
        get {
            return (string)Language.listId["id12728"];
        }
    }

    public string ForgeStoneInfoRemove {
        get {
            return (string)Language.listId["id12727"];
        }
    }

    /// <summary>
    /// Ghosts, GhostsMoreInfo, GhostsShelters, HallMysteries, RuneWorkshop and ShamanWindow all
    /// read keys between id15426 and id15432; they are scattered here only because the list is
    /// alphabetical.
    /// </summary>
    public string Ghosts {
        get {
            return (string)Language.listId["id15427"];
        }
    }

    public string GhostsMoreInfo {
        get {
            return (string)Language.listId["id15432"];
        }
    }

    public string GhostsShelters {
        get {
            return (string)Language.listId["id15428"];
        }
    }

    public string HallMysteries {
        get {
            return (string)Language.listId["id15426"];
        }
    }

    public string HeroAbode {
        get {
            return (string)Language.listId["id12793"];
        }
    }

    public string HeroSetOpenSlot {
        get {
            return (string)Language.listId["id12751"];
        }
    }

    public string HeroSetSave {
        get {
            return (string)Language.listId["id12750"];
        }
    }

    /// <summary>
    /// The four Invaiders getters read the consecutive keys id12769 to id12772, but not in the
    /// order the getters appear: InvaidersLair takes id12770 and InvaidersEnergy takes id12771.
    /// </summary>
    public string Invaiders {
        get {
            return (string)Language.listId["id12769"];
        }
    }

    public string InvaidersEnergy {
        get {
            return (string)Language.listId["id12771"];
        }
    }

    public string InvaidersLair {
        get {
            return (string)Language.listId["id12770"];
        }
    }

    public string InvaidersMoreInfo {
        get {
            return (string)Language.listId["id12772"];
        }
    }

    public string ItemShopItem {
        get {
            return (string)Language.listId["id12753"];
        }
    }

    public string Jewellery {
        get {
            return (string)Language.listId["id12754"];
        }
    }

    public string JewelleryChoiceStoneRune {
        get {
            return (string)Language.listId["id12755"];
        }
    }

    public string JewelleryStash {
        get {
            return (string)Language.listId["id12756"];
        }
    }

    public string Landmarks {
        get {
            return (string)Language.listId["id12758"];
        }
    }

    public string Lazaret {
        get {
            return (string)Language.listId["id12752"];
        }
    }

    /// <summary>
    /// The three LocationThroneRuler getters read id17300, id17301 and id17302. These are among the
    /// highest keys in the class, together with ValkyriesCitadel (id17535) and PantheonOfAesir
    /// (id17642), the highest of all.
    /// </summary>
    public string LocationThroneRuler {
        get {
            return (string)Language.listId["id17300"];
        }
    }

    public string LocationThroneRuler_Kind {
        get {
            return (string)Language.listId["id17301"];
        }
    }

    public string LocationThroneRuler_WindowInformation {
        get {
            return (string)Language.listId["id17302"];
        }
    }

    public string Mail {
        get {
            return (string)Language.listId["id12783"];
        }
    }

    public string MapCity {
        get {
            return (string)Language.listId["id12813"];
        }
    }

    public string MapKingdom {
        get {
            return (string)Language.listId["id12815"];
        }
    }

    /// <summary>
    /// Each MapRes getter reads one key from id12802 to id12808. MapResSilver takes the lowest of
    /// them, id12802, even though it is listed near the end of the group.
    /// </summary>
    public string MapResFarm {
        get {
            return (string)Language.listId["id12803"];
        }
    }

    public string MapResGodGold {
        get {
            return (string)Language.listId["id12808"];
        }
    }

    public string MapResGold {
        get {
            return (string)Language.listId["id12807"];
        }
    }

    public string MapResLumber {
        get {
            return (string)Language.listId["id12804"];
        }
    }

    public string MapResMine {
        get {
            return (string)Language.listId["id12805"];
        }
    }

    public string MapResSilver {
        get {
            return (string)Language.listId["id12802"];
        }
    }

    public string MapResStone {
        get {
            return (string)Language.listId["id12806"];
        }
    }

    public string MapWorld {
        get {
            return (string)Language.listId["id12814"];
        }
    }

    public string Market {
        get {
            return (string)Language.listId["id12759"];
        }
    }

    public string MarketResourcesHelp {
        get {
            return (string)Language.listId["id12760"];
        }
    }

    public string MassUseChoiceAmountItem {
        get {
            return (string)Language.listId["id12773"];
        }
    }

    /// <summary>
    /// MeadHall reads id12705, the lowest key in this class; MeadHallReinforce follows with
    /// id12706.
    /// </summary>
    public string MeadHall {
        get {
            return (string)Language.listId["id12705"];
        }
    }

    public string MeadHallReinforce {
        get {
            return (string)Language.listId["id12706"];
        }
    }

    public string Menu {
        get {
            return (string)Language.listId["id12765"];
        }
    }

    public string MenuBlackList {
        get {
            return (string)Language.listId["id12767"];
        }
    }

    public string MenuHelp {
        get {
            return (string)Language.listId["id12766"];
        }
    }

    public string MoreInfo {
        get {
            return (string)Language.listId["id12723"];
        }
    }

    public string Navigator {
        get {
            return (string)Language.listId["id12757"];
        }
    }

    public string NavigatorInfo {
        get {
            return (string)Language.listId["id12788"];
        }
    }

    public string News {
        get {
            return (string)Language.listId["id12774"];
        }
    }

    public string Onslaught {
        get {
            return (string)Language.listId["id12787"];
        }
    }

    public string Oracle {
        get {
            return (string)Language.listId["id12775"];
        }
    }

    public string OracleTreeResearches {
        get {
            return (string)Language.listId["id12776"];
        }
    }

    public string Palace {
        get {
            return (string)Language.listId["id12777"];
        }
    }

    /// <summary>
    /// The Palace getters use id12777 to id12782 plus id12885 and id12886 for the two
    /// PalaceStats…Btn getters, another name group split over two separate key ranges.
    /// </summary>
    public string PalaceEconomResBtn {
        get {
            return (string)Language.listId["id12779"];
        }
    }

    public string PalaceMilitaryArmy {
        get {
            return (string)Language.listId["id12781"];
        }
    }

    public string PalaceMilitaryGeneralInfo {
        get {
            return (string)Language.listId["id12780"];
        }
    }

    public string PalaceMilitaryHistory {
        get {
            return (string)Language.listId["id12782"];
        }
    }

    public string PalaceStatsCaravanBtn {
        get {
            return (string)Language.listId["id12886"];
        }
    }

    public string PalaceStatsGeneralBtn {
        get {
            return (string)Language.listId["id12885"];
        }
    }

    public string PalaceStatsResources {
        get {
            return (string)Language.listId["id12778"];
        }
    }

    public string PantheonOfAesir {
        get {
            return (string)Language.listId["id17642"];
        }
    }

    public string PlacePower {
        get {
            return (string)Language.listId["id12800"];
        }
    }

    public string PlacePowerTitle {
        get {
            return (string)Language.listId["id12801"];
        }
    }

    public string PlacePowerWorldmap {
        get {
            return (string)Language.listId["id12799"];
        }
    }

    public string PlayerEnemy {
        get {
            return (string)Language.listId["id12748"];
        }
    }

    public string PlayerEnemyArmorInfo {
        get {
            return (string)Language.listId["id12749"];
        }
    }

    public string Proccess {
        get {
            return (string)Language.listId["id12785"];
        }
    }

    public string Quests {
        get {
            return (string)Language.listId["id12784"];
        }
    }

    public string Rating {
        get {
            return (string)Language.listId["id12786"];
        }
    }

    /// <summary>
    /// The ResBuildings getters read id12794 to id12798, while the MapRes getters above use id12802
    /// to id12808. The two groups are separate table entries even where their names share a word
    /// such as Farm or Stone, so editing one does not change the other.
    /// </summary>
    public string ResBuildingsFarm {
        get {
            return (string)Language.listId["id12794"];
        }
    }

    public string ResBuildingsLumber {
        get {
            return (string)Language.listId["id12795"];
        }
    }

    public string ResBuildingsMine {
        get {
            return (string)Language.listId["id12796"];
        }
    }

    public string ResBuildingsSilver {
        get {
            return (string)Language.listId["id12798"];
        }
    }

    public string ResBuildingsStone {
        get {
            return (string)Language.listId["id12797"];
        }
    }

    public string RuneWorkshop {
        get {
            return (string)Language.listId["id15429"];
        }
    }

    public string SendResoursesToClanCity {
        get {
            return (string)Language.listId["id13808"];
        }
    }

    public string Settings {
        get {
            return (string)Language.listId["id12789"];
        }
    }

    public string ShamanWindow {
        get {
            return (string)Language.listId["id15430"];
        }
    }

    /// <summary>
    /// The four ShrineOdin getters each read one key from id12740 to id12743, with
    /// ShrineOdinGarrisons taking the last one.
    /// </summary>
    public string ShrineOdin {
        get {
            return (string)Language.listId["id12740"];
        }
    }

    public string ShrineOdinGarrisons {
        get {
            return (string)Language.listId["id12743"];
        }
    }

    public string ShrineOdinMarch {
        get {
            return (string)Language.listId["id12742"];
        }
    }

    public string ShrineOdinSpeedUpProccess {
        get {
            return (string)Language.listId["id12741"];
        }
    }

    public string SpySendingToLocation {
        get {
            return (string)Language.listId["id14183"];
        }
    }

    public string Tasks {
        get {
            return (string)Language.listId["id12768"];
        }
    }

    public string TroopsSendingToResourses {
        get {
            return (string)Language.listId["id14059"];
        }
    }

    public string ValkyriesCitadel {
        get {
            return (string)Language.listId["id17535"];
        }
    }

    public string Vault {
        get {
            return (string)Language.listId["id12809"];
        }
    }

    /// <summary>
    /// The three Vip getters read id12733 to id12735, and VipLevelBonus takes id12734 even though
    /// it is listed after VipItems.
    /// </summary>
    public string Vip {
        get {
            return (string)Language.listId["id12733"];
        }
    }

    public string VipItems {
        get {
            return (string)Language.listId["id12735"];
        }
    }

    public string VipLevelBonus {
        get {
            return (string)Language.listId["id12734"];
        }
    }

    public string Wall {
        get {
            return (string)Language.listId["id12792"];
        }
    }

    /// <summary>
    /// WarBlock reads id12790 and WarBlockOnslaughtMember reads id12791, while Onslaught reads
    /// id12787. Despite the shared word, each is its own table entry returning its own text.
    /// </summary>
    public string WarBlock {
        get {
            return (string)Language.listId["id12790"];
        }
    }

    public string WarBlockOnslaughtMember {
        get {
            return (string)Language.listId["id12791"];
        }
    }
}
