namespace Braredex.Vikings.Server.API.Dictionary
{
	/// <summary>
	/// Tab of the boost shop a boost belongs to (read from "subCategory"); Other (zero) is the tab of the
	/// rest.
	/// </summary>
	public enum BoostSubcategory
	{
		Other = 0,
		Military,
		Resource,
		Devlopement,
		Shaman
	}
}
