namespace Braredex.Vikings.Server.API
{
	/// <summary>
	/// Kind of a hero skin (read from "skinType"); Common is zero.
	/// </summary>
	public enum HeroSkinType
	{
		Common = 0,
		Heroic,
		Season,
		PREVIEW
	}
}
