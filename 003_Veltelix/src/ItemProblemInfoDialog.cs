using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Tells how to come by an item the player lacks: Data "info" gives the caption and the ways; with
/// Data "itemType" instead, the dialog offers the shop of that type.
/// </summary>
public class ItemProblemInfoDialog : CompactDialog
{
	/// <summary>
	/// The texts of the dialog: a caption, the line above the ways, and the ways.
	/// </summary>
	public class Info
	{
		public string Caption;
		public string WaysLabel;
		public List<string> Ways = new List<string>();
	}

	protected DynamicControl _bg;

	public ItemProblemInfoDialog()
		: base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		Info info = Data.Get<Info>("info");
		bool toShop = info == null;
		if (toShop)
		{
			info = new Info { Caption = Language.Common.Information, WaysLabel = Language.Items_Store_Dialog.WindowName };
		}

		AddCompactControl(AddChild(new DialogCaptionControl(info.Caption, "DialogCaption", 570)));
		_bg = AddChild(new ModalBackground());
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(20)));
		AddCompactControl(_bg.AddChild(new MessageBlock(info.WaysLabel)));
		foreach (string way in info.Ways)
		{
			AddCompactControl(_bg.AddChild(new MessageBlock(way)));
		}
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(30)));

		var button = (CommonButton)AddCompactControl(_bg.AddChild(new CommonButton("Common/GreyBigButton", toShop ? Language.Common.Store : Language.Common.Close)));
		button.Clicked += toShop ? (EmptyHandler)ShopClicked : PanelManager.Back;
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(40)));
	}

	private void ShopClicked()
	{
		PanelManager.Back();
		PanelManager.OpenItemShop(Data.Get<ItemType>("itemType"));
	}
}
