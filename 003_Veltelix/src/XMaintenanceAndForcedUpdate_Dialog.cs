/// <summary>
/// Exposes localized texts for maintenance, forced-update and connection-error dialogs as read-only
/// string properties, each looking up one fixed key in Language.listId on every read. Nothing is
/// cached, so a value reflects whatever listId holds at the moment of access.
/// </summary>
public class XMaintenanceAndForcedUpdate_Dialog
{
	/// <summary>
	/// The cast to string gives null for a null entry and fails at read time if the stored object
	/// is of some other type.
	/// </summary>
	public string GameUpdateIsAvailable { get { return (string)Language.listId["id4980"]; } }

	public string GodsRemindedUsAboutThemByBringingChangesInLifeOfFreeManyJarlsAlreadyImbuedChangesAndUseGiftsOfGodsHurryRefreshGameAndEnjoyInnovations { get { return (string)Language.listId["id4981"]; } }

	public string MaintenanceOfServers { get { return (string)Language.listId["id4976"]; } }

	public string NewGameVersionIsAvailable { get { return (string)Language.listId["id6335"]; } }

	public string OccurredErrorWhileCommunicatingWithServerPleaseRestartApplication { get { return (string)Language.listId["id5323"]; } }

	public string PleaseTryToEnterGameInAFewMinutes { get { return (string)Language.listId["id4978"]; } }

	public string RestartApplication { get { return (string)Language.listId["id5322"]; } }

	public string ServersAreOnPlannedTechnicalWorksAfterWhichYouCanReturnToFascinatingWorldOfBattlesAndClanConfrontation { get { return (string)Language.listId["id4977"]; } }

	public string TechnicalWorks { get { return (string)Language.listId["id6328"]; } }

	/// <summary>
	/// The six parts come from consecutive keys id6329 through id6334 and are separate entries;
	/// this class does not join them, so the order and spacing of any combined text is left to the
	/// caller.
	/// </summary>
	public string TextOfTechnicalWorksPart1 { get { return (string)Language.listId["id6329"]; } }

	public string TextOfTechnicalWorksPart2 { get { return (string)Language.listId["id6330"]; } }

	public string TextOfTechnicalWorksPart3 { get { return (string)Language.listId["id6331"]; } }

	public string TextOfTechnicalWorksPart4 { get { return (string)Language.listId["id6332"]; } }

	public string TextOfTechnicalWorksPart5 { get { return (string)Language.listId["id6333"]; } }

	public string TextOfTechnicalWorksPart6 { get { return (string)Language.listId["id6334"]; } }

	public string ToContinueYouNeedToUpdateApplicationToLatestVersion { get { return (string)Language.listId["id6337"]; } }

	public string UpdateOfGame { get { return (string)Language.listId["id4979"]; } }

	public string WantToUpdateApplicationToLatestVersionNow { get { return (string)Language.listId["id6336"]; } }
}
