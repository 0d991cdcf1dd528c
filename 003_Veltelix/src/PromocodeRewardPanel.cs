/// <summary>
/// The gifts a promo code brought (User.PromoAwardPresents).
/// </summary>
public class PromocodeRewardPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.PromoCode.YouGotGiftsCaption;
		var scroll = AddChild(new Scroll());
		foreach (Data.PresentData present in CoreBase.Game.User.PromoAwardPresents)
		{
			scroll.AddChild(new ReportPresentItem(present));
		}
	}
}
