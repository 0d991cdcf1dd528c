/*
 * Holds the typed code and the instruction text in bindable properties. The panel subscribes to
 * the server's promo reward event when its controls are created and unsubscribes in Clean.
 * InsertClick only sends the code, and the reply comes back through the handler, which empties the
 * code and opens the reward panel.
 */
using EZData;

/// <summary>
/// Enter a promo code: Insert sends it; the gifts it brings open the promo reward panel.
/// </summary>
public class PromocodePanel : CaptionPanel
{
	private readonly Property<string> _privateCodeProperty = new Property<string>();
	private readonly Property<string> _privateInstructionsProperty = new Property<string>();

	public Property<string> CodeProperty { get { return _privateCodeProperty; } }

	public string Code
	{
		get { return CodeProperty.GetValue(); }
		set { CodeProperty.SetValue(value); }
	}

	public Property<string> InstructionsProperty { get { return _privateInstructionsProperty; } }

	public string Instructions
	{
		get { return InstructionsProperty.GetValue(); }
		set { InstructionsProperty.SetValue(value); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.PromoCode.ActivationPromoCodeCaption;
		Instructions = Language.PromoCode.ActivationPromoCodeInstructions_Text;
		CoreBase.Server.Game.PromoRewardRecieved += PromoRewardRecievedHandler;
	}

	public override void Clean()
	{
		CoreBase.Server.Game.PromoRewardRecieved -= PromoRewardRecievedHandler;
		base.Clean();
	}

	public void InsertClick()
	{
		// A null code counts as empty and surrounding spaces are dropped, so a code of only spaces
		// sends nothing.
		string code = Code == null ? string.Empty : Code.Trim();
		if (code.Length == 0)
			return;
		CoreBase.Server.Game.SendPromoCode(code);
	}

	private void PromoRewardRecievedHandler(Server.SocketEventData data)
	{
		// Code is emptied whenever a reward arrives, whatever code brought it.
		Code = string.Empty;
		PanelManager.OpenPromoReward();
	}
}
