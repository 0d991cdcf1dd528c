/*
 * Fills the caption and text of the empty recipe list according to the ProtectionType it is given.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class AllianceCityRecipeItemsEmpty : DynamicControl
{
	private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

	public AllianceCityRecipeItemsEmpty(ProtectionType type)
		: base("BuildingsPanel/AllianceCity/Forge/AllianceCityRecipeItemsEmpty")
	{
		// Only Amulet sets Caption and Text, and every other protection type leaves both
		// properties unset.
		switch (type)
		{
			case ProtectionType.Amulet:
				Caption = Language.ClanCity.AmuletsNotAvailableYet;
				Text = Language.ClanCity.DraftsAddedThisCategoryInFuture;
				break;
		}
	}

	public EZData.Property<string> CaptionProperty
	{
		get { return _privateCaptionProperty; }
	}
	public string Caption
	{
		get { return CaptionProperty.GetValue(); }
		set { CaptionProperty.SetValue(value); }
	}

	public EZData.Property<string> TextProperty
	{
		get { return _privateTextProperty; }
	}
	public string Text
	{
		get { return TextProperty.GetValue(); }
		set { TextProperty.SetValue(value); }
	}        
}
