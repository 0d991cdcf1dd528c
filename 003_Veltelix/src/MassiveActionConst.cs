/// <summary>
/// Data keys and enums shared by the mass buy/use controls: the action mode and the price currency.
/// </summary>
public class MassiveActionConst 
{ 
	public enum Mode { Buy, Use, BuyAndUse } 
	public const string DataMode = "mode"; 
	public const string DataItemId = "itemId"; 
	public const string DataAction = "action"; 
	public const string DataShowMassiveAction = "show_massive_action"; 
	public const string DataMassiveApplyAction = "massive_apply_action"; 
	public const string DataTarget = "target";

	public enum PriceMode
	{ Money, LoyaltyPoints, Gold = Money, Shilling }
}
