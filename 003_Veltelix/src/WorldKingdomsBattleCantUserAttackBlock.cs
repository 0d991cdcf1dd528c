/// <summary>
/// Shows a notice about attacking players in another kingdom. It uses the alliance battle wording
/// while an alliance battle is active and the kingdom war wording otherwise, and sizes itself to
/// the text.
/// </summary>
public class WorldKingdomsBattleCantUserAttackBlock : DynamicControl
{
	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

	public WorldKingdomsBattleCantUserAttackBlock() : base("World/KingdomsBattle/WorldKingdomsBattleCantUserAttackBlock")
	{
		if (AllianceBattleHelper.GetSuitable().IsActive())
		{
			Text = Language.BattleOfClans.YouCanAttackJarlsAnotherKingdomIfTheyAreClanMembers;
		}
		else
		{
			Text = Language.KingdomsWar.YouCannotAttackJarlsInEnemyKingdomIfHeNoClan;
		}
	}

	public EZData.Property<string> TextProperty {get {return _privateTextProperty;}}
	public string Text {get {return TextProperty.GetValue();} set {TextProperty.SetValue(value);}}

	public override Point PreferableSize
	{
		get
		{
			// The measured height of the Text widget is passed to the size controller as
			// messageHeight before the base size is computed, so the base size reflects the text's
			// current height.
			UnityEngine.Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(Find("Text"));
			int y = (int)bounds.size.y;
			_preferableSizeController.SetParameter("messageHeight", y);
			return base.PreferableSize;
		}
	}
}
