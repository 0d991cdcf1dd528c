/*
 * Holds the avatar picker's bindable state and turns a choice into a change-avatar request. A pick
 * stores its url in _newAvatarUrl and shows its picture in MainAvatar. UseClick and BuyAndUseClick
 * both end in Apply, and only the buy path passes money as true. _oldAvatarUrl and hasItem are
 * protected, and this class only reads them.
 */
using EZData;
using UnityEngine;

/// <summary>
/// The avatar picker: ten built-in pictures and the Facebook photo, the one chosen shown large.
/// Apply uses the avatar item held; Buy and apply pays its price. The game's version fills the
/// texts and the pictures.
/// </summary>
public class ChangePlayerAvatarBlock : DynamicControl
{
	/// <summary>
	/// The picture in use now; Apply sends nothing when the pick equals it.
	/// </summary>
	protected string _oldAvatarUrl;
	/// <summary>
	/// The url picked so far; while it is null or empty, Apply does nothing.
	/// </summary>
	protected string _newAvatarUrl;
	/// <summary>
	/// Whether the avatar item is held. When it is false, UseClick sends nothing, and only
	/// BuyAndUseClick can apply.
	/// </summary>
	protected bool hasItem;

	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
	private readonly Property<Texture2D> _privateMainAvatarProperty = new Property<Texture2D>();
	private readonly Property<Texture2D> _privateAvatarFbProperty = new Property<Texture2D>();
	/// <summary>
	/// One slot per built-in picture: Avatar1 to Avatar10 read and write indices 0 to 9.
	/// </summary>
	private readonly Property<Texture2D>[] _avatars = new Property<Texture2D>[10];
	private readonly Property<int> _privateSelectedAvatarProperty = new Property<int>();
	private readonly Property<string> _privateCountProperty = new Property<string>();
	/// <summary>
	/// Cost compared against CoreBase.Game.User.Money before a paid change.
	/// </summary>
	private readonly Property<int> _privatePriceProperty = new Property<int>();
	private readonly Property<string> _privateChangeAvatarItemDescriptionProperty = new Property<string>();
	private readonly Property<string> _privateSelectAvatarLabelProperty = new Property<string>();
	private readonly Property<string> _privateFbAvaTextProperty = new Property<string>();
	private readonly Property<string> _privateBuyAndUseButtonTextProperty = new Property<string>();
	private readonly Property<string> _privateUseButtonTextProperty = new Property<string>();
	private readonly Property<bool> _privateFBConnectedProperty = new Property<bool>();

	public ChangePlayerAvatarBlock()
		: base("ChangePlayerAvatar/ChangePlayerAvatarBlock")
	{
		// The array starts as ten nulls, so each slot gets its own property object here. This must
		// happen before the prefab binds Avatar1Property to Avatar10Property.
		for (int i = 0; i < _avatars.Length; i++)
			_avatars[i] = new Property<Texture2D>();
	}

	public Property<Texture2D> ImageProperty { get { return _privateImageProperty; } }

	public Property<Texture2D> MainAvatarProperty { get { return _privateMainAvatarProperty; } }
	public Texture2D MainAvatar { get { return MainAvatarProperty.GetValue(); } set { MainAvatarProperty.SetValue(value); } }

	public Property<Texture2D> AvatarFbProperty { get { return _privateAvatarFbProperty; } }

	public Property<Texture2D> Avatar1Property { get { return _avatars[0]; } }
	public Texture2D Avatar1 { get { return _avatars[0].GetValue(); } set { _avatars[0].SetValue(value); } }
	public Property<Texture2D> Avatar2Property { get { return _avatars[1]; } }
	public Texture2D Avatar2 { get { return _avatars[1].GetValue(); } set { _avatars[1].SetValue(value); } }
	public Property<Texture2D> Avatar3Property { get { return _avatars[2]; } }
	public Texture2D Avatar3 { get { return _avatars[2].GetValue(); } set { _avatars[2].SetValue(value); } }
	public Property<Texture2D> Avatar4Property { get { return _avatars[3]; } }
	public Texture2D Avatar4 { get { return _avatars[3].GetValue(); } set { _avatars[3].SetValue(value); } }
	public Property<Texture2D> Avatar5Property { get { return _avatars[4]; } }
	public Texture2D Avatar5 { get { return _avatars[4].GetValue(); } set { _avatars[4].SetValue(value); } }
	public Property<Texture2D> Avatar6Property { get { return _avatars[5]; } }
	public Texture2D Avatar6 { get { return _avatars[5].GetValue(); } set { _avatars[5].SetValue(value); } }
	public Property<Texture2D> Avatar7Property { get { return _avatars[6]; } }
	public Texture2D Avatar7 { get { return _avatars[6].GetValue(); } set { _avatars[6].SetValue(value); } }
	public Property<Texture2D> Avatar8Property { get { return _avatars[7]; } }
	public Texture2D Avatar8 { get { return _avatars[7].GetValue(); } set { _avatars[7].SetValue(value); } }
	public Property<Texture2D> Avatar9Property { get { return _avatars[8]; } }
	public Texture2D Avatar9 { get { return _avatars[8].GetValue(); } set { _avatars[8].SetValue(value); } }
	public Property<Texture2D> Avatar10Property { get { return _avatars[9]; } }
	public Texture2D Avatar10 { get { return _avatars[9].GetValue(); } set { _avatars[9].SetValue(value); } }

	public Property<int> SelectedAvatarProperty { get { return _privateSelectedAvatarProperty; } }
	/// <summary>
	/// Number of the highlighted choice; FbAvatarClick sets it to 11.
	/// </summary>
	public int SelectedAvatar { get { return SelectedAvatarProperty.GetValue(); } set { SelectedAvatarProperty.SetValue(value); } }

	public Property<string> CountProperty { get { return _privateCountProperty; } }
	public string Count { get { return CountProperty.GetValue(); } set { CountProperty.SetValue(value); } }

	public Property<int> PriceProperty { get { return _privatePriceProperty; } }
	public int Price { get { return PriceProperty.GetValue(); } set { PriceProperty.SetValue(value); } }

	public Property<string> ChangeAvatarItemDescriptionProperty { get { return _privateChangeAvatarItemDescriptionProperty; } }
	public string ChangeAvatarItemDescription { get { return ChangeAvatarItemDescriptionProperty.GetValue(); } set { ChangeAvatarItemDescriptionProperty.SetValue(value); } }

	public Property<string> SelectAvatarLabelProperty { get { return _privateSelectAvatarLabelProperty; } }
	public string SelectAvatarLabel { get { return SelectAvatarLabelProperty.GetValue(); } set { SelectAvatarLabelProperty.SetValue(value); } }

	public Property<string> FbAvaTextProperty { get { return _privateFbAvaTextProperty; } }
	public string FbAvaText { get { return FbAvaTextProperty.GetValue(); } set { FbAvaTextProperty.SetValue(value); } }

	public Property<string> BuyAndUseButtonTextProperty { get { return _privateBuyAndUseButtonTextProperty; } }
	public string BuyAndUseButtonText { get { return BuyAndUseButtonTextProperty.GetValue(); } set { BuyAndUseButtonTextProperty.SetValue(value); } }

	public Property<string> UseButtonTextProperty { get { return _privateUseButtonTextProperty; } }
	public string UseButtonText { get { return UseButtonTextProperty.GetValue(); } set { UseButtonTextProperty.SetValue(value); } }

	public Property<bool> FBConnectedProperty { get { return _privateFBConnectedProperty; } }
	public bool FBConnected { get { return FBConnectedProperty.GetValue(); } set { FBConnectedProperty.SetValue(value); } }

	/// <summary>
	/// Chooses the Facebook photo.
	/// </summary>
	public void FbAvatarClick()
	{
		// The url is read at click time. If it is null or empty, Apply later treats it as no
		// choice.
		_newAvatarUrl = CoreBase.Game.FacebookManager.UserAvatarURL;
		// Shows the picture already held in AvatarFbProperty; nothing is loaded here.
		MainAvatar = AvatarFbProperty.GetValue();
		SetSelectedAvatar(11);
	}

	/// <summary>
	/// Virtual so a subclass can react to a new selection; here the number is only recorded.
	/// </summary>
	protected virtual void SetSelectedAvatar(int num)
	{
		SelectedAvatar = num;
	}

	public void UseClick()
	{
		// Free path: Apply sends only when hasItem is true.
		Apply(false);
	}

	public void BuyAndUseClick()
	{
		// Example: with Money 40 and Price 50, the not-enough-money dialog opens for 50 and
		// nothing is sent. With Money 50 the change goes ahead, because only less than Price stops
		// it.
		if (CoreBase.Game.User.Money < Price)
		{
			PanelManager.OpenNotEnoughtMoneyDialog(null, null, Price);
			return;
		}
		Apply(true);
	}

	/// <summary>
	/// Sends the chosen picture when it differs from the current one.
	/// </summary>
	private void Apply(bool money)
	{
		// Three cases stop here: no pick, the same picture as now, or the free path without the
		// item. The paid path skips the item check.
		if (string.IsNullOrEmpty(_newAvatarUrl) || _newAvatarUrl == _oldAvatarUrl || (!money && !hasItem))
			return;
		// The picker closes first; then the request goes out with money passed on as given.
		PanelManager.Back();
		CoreBase.Server.User.ChangeAvatar(_newAvatarUrl, money);
	}
}
