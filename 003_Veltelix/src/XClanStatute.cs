/// <summary>
/// Holds strings for the clan statute screens. Each property reads one fixed key from
/// Language.listId and casts it to string on every access, with nothing cached. Keys fall in the
/// id12623 to id12639 block, apart from SaveChangesContent_SureContinue,
/// OnlyOrderMembersCanViewCode and AreYouSureWantConstructStrongholdSelectedPlace. Property names
/// mix lower and upper camel case, as in addPart and PartName, and C# matches them
/// case-sensitively.
/// </summary>
public class XClanStatute
{
	public string addPart => (string)Language.listId["id12634"];

	public string AreYouSureWantConstructStrongholdSelectedPlace => (string)Language.listId["id13320"];

	public string ClanStatuteNotComplete => (string)Language.listId["id12637"];

	public string CreateMaxNumberPart => (string)Language.listId["id12635"];

	public string DescriptionText => (string)Language.listId["id12639"];

	public string EnterNamePartAndContent => (string)Language.listId["id12625"];

	public string EnterPartContent => (string)Language.listId["id12624"];

	public string EnterPartName => (string)Language.listId["id12623"];

	public string helpText => (string)Language.listId["id12638"];

	public string MaxSymbolsContent => (string)Language.listId["id12630"];

	public string MaxSymbolsName => (string)Language.listId["id12628"];

	public string OnlyOrderMembersCanViewCode => (string)Language.listId["id13008"];

	public string partContent => (string)Language.listId["id12629"];

	public string PartName => (string)Language.listId["id12627"];

	public string partStatute => (string)Language.listId["id12626"];

	public string ReadCanOnlyClanMember => (string)Language.listId["id12632"];

	public string SaveChangesContent => (string)Language.listId["id12631"];

	public string SaveChangesContent_SureContinue => (string)Language.listId["id12668"];

	public string YouCanAddPart => (string)Language.listId["id12633"];

	public string YouCannotRestorePart => (string)Language.listId["id12636"];
}
