/*
 * Alert shown to a banned player: the dialog swaps in BannedAlertContent, which looks up a
 * description by ban reason and opens links the player clicks.
 */
using EZData;
using Braredex.Vikings.Server.API.User;
using UnityEngine;

public class BannedAlertContent : ConnectionErrorContent
{
	protected BanReason _banReason;
	private readonly Property<string> _privateBanDescriptionTextProperty = new Property<string>();
	private readonly Property<GameObject> _privateContentRootProperty = new Property<GameObject>();
	public BannedAlertContent(string prefabName = "BannedAlert/BannedAlertContent")
		: base(prefabName)
	{
	}

	public Property<string> BanDescriptionTextProperty
	{
		get
		{
			return this._privateBanDescriptionTextProperty;
		}
	}

	public string BanDescriptionText
	{
		get
		{
			return BanDescriptionTextProperty.GetValue();
		}
		set
		{
			BanDescriptionTextProperty.SetValue(value);
		}
	}

	public Property<GameObject> ContentRootProperty
	{
		get
		{
			return this._privateContentRootProperty;
		}
	}

	public GameObject ContentRoot
	{
		get
		{
			return ContentRootProperty.GetValue();
		}
		set
		{
			ContentRootProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Ignores a parameter that is not a non-empty string; otherwise plays a click sound and then
	/// opens the URL.
	/// </summary>
	public void UrlClick(object param)
	{
		string text = param as string;
		if (!string.IsNullOrEmpty(text))
		{
			SoundManager.Instance.PlaySoundByName("click_base");
			Application.OpenURL(text);
		}
	}

	/// <summary>
	/// The base content is placed under ContentRoot, so ContentRoot must be set before this
	/// transform is requested.
	/// </summary>
	public override Transform ContentTransform
	{
		get
		{
			return ContentRoot.transform;
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// Reads the reason from the dialog data under "banReason"; its integer value indexes the
		// localized description list.
		_banReason = Data.Get<BanReason>("banReason");
		BanDescriptionText = (string)Language.Message.BanConditions_Description[(int)_banReason];
	}
}
public class BannedAlertDialog : ConnectionErrorDialog
{
	public BannedAlertDialog()
	{
			// Lets the dialog size itself to its content.
			_isFixedSize = false;
	}

	protected override ConnectionErrorContent CreateContent()
	{
		return IoCSetup.Resolve<BannedAlertContent>();
	}

	/// <summary>
	/// Left empty so no bottom spacing is added under the background.
	/// </summary>
	protected override void AddBgBottomSpacing(DynamicControl control)
	{
	}
}
