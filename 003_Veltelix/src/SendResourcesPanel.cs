using Data;

/// <summary>
/// Sending resources to a clansman ("recipient" of the panel data) from the city of "cityId": the
/// recipient and what the city holds of each resource. Subclasses supply the background and its
/// spacing.
/// </summary>
public class SendResourcesPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = IsFlexibleHeight = true;
		var recipient = Data.Get<ResourceRecipientData>("recipient");
		Caption = recipient != null && recipient.User != null ? DataHelper.GetUserName(recipient.User) : string.Empty;
		DynamicControl layout = AddBackground();
		AddBgTopBorder(layout);
		if (recipient != null)
		{
			layout.AddChild(IoCSetup.Resolve<SendResourceBlock>(recipient));
		}
		AddBgSpacing(layout);
		Scroll scroll = layout.AddChild(new Scroll());
		var city = CoreBase.Game.User.GetCity(Data.Get<int>("cityId")) ?? CoreBase.Game.User.CurrentCity;
		foreach (CityResourceData resource in city.Resources.Values)
		{
			scroll.AddChild(new SimpleTextBlock(resource.Id + " " + Helper.FormatNumberWithSeparator(resource.Value), 5));
			AddScrollSpacing(scroll);
		}
		AddBgBottomBorder(layout);
	}

	protected virtual DynamicControl AddBackground()
	{
		return AddChild(new BackgroundControl());
	}

	protected virtual void AddBgTopBorder(DynamicControl layout)
	{
	}

	protected virtual void AddBgSpacing(DynamicControl layout)
	{
	}

	protected virtual void AddBgBottomBorder(DynamicControl layout)
	{
	}

	protected virtual void AddScrollSpacing(DynamicControl layout)
	{
	}
}
