using Braredex.Vikings.Server.API;
using Data;

/// <summary>
/// What the alliance search looks for: a name, a language (null for any) and a status
/// (Undefined for any). The server searches by name; language and status are checked here.
/// </summary>
public class AllianceSearchFilter
{
	/// <summary>
	/// The shortest name the server is asked to search for.
	/// </summary>
	public const int MinNameLength = 3;

	public AllianceSearchFilter(string allianceName, string language, AllianceStatusType statusType)
	{
		AllianceName = allianceName ?? string.Empty;
		Language = language;
		StatusType = statusType;
	}

	public string AllianceName { get; private set; }

	public string Language { get; private set; }

	public AllianceStatusType StatusType { get; private set; }

	/// <summary>
	/// True when no name is given, so the whole list is shown.
	/// </summary>
	public bool IsEmpty()
	{
		return AllianceName.Length == 0;
	}

	/// <summary>
	/// True when the name is long enough to search for.
	/// </summary>
	public bool IsValid()
	{
		return AllianceName.Length >= MinNameLength;
	}

	/// <summary>
	/// True when the alliance has the language and the status asked for.
	/// </summary>
	public bool IsSuitable(AllianceData alliance)
	{
		if (!string.IsNullOrEmpty(Language) && alliance.Language != Language) {
			return false;
		}

		return StatusType == AllianceStatusType.Undefined || alliance.AllianceStatus == StatusType;
	}
}
