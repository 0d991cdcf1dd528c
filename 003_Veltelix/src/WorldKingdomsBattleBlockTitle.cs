/// <summary>
/// Holds a single bindable Title for the KingdomsBattle title prefab, set from the constructor
/// argument and changeable later through Title.
/// </summary>
public class WorldKingdomsBattleBlockTitle : DynamicControl
{
	private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();

	public WorldKingdomsBattleBlockTitle(string text) : base("World/KingdomsBattle/WorldKingdomsBattleBlockTitle")
	{
		Title = text;
	}

	public EZData.Property<string> TitleProperty {get {return _privateTitleProperty;}}
	public string Title {get {return TitleProperty.GetValue();} set {TitleProperty.SetValue(value);}}

}
