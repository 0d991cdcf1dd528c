/*
 * Builds the counselor upgrade hint: it looks up the counselor's obtain info, shows the price
 * item's name and icon when one is set, and adds three CounselorHowToUpgradeItem rows. The
 * constructor resolves the dictionary entry from the counselor data's Id, so the data must be
 * non-null and its Id present in the dictionary. ContentTransform reads the bound ContentRoot.
 */
using System.Collections.Generic;
using UnityEngine;
using EZData;


/// <summary>
/// Dialog that helps player to upgrade counselor.
/// </summary>
public class CounselorHowToUpgradeContent : DynamicControl
{
	#region Class members declaration
	
	private DictionaryInfo.Counselor _counselor;
	private Data.CounselorData _counselorData;
	
	#endregion
	
	//----------------------------------------------------------------------------------
	#region Class EZData fields


	private readonly EZData.Property<GameObject> _privateContentRootProperty = new EZData.Property<GameObject>();
	private readonly EZData.Property<Texture2D> _privateItemImageProperty = new EZData.Property<Texture2D>();
	private readonly EZData.Property<string> _privateItemNameProperty = new EZData.Property<string>();

	public EZData.Property<GameObject> ContentRootProperty
	{
		get
		{
			return _privateContentRootProperty;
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
	
	public EZData.Property<Texture2D> ItemImageProperty
	{
		get
		{
			return _privateItemImageProperty;
		}
	}
	
	public Texture2D ItemImage
	{
		get
		{
			return ItemImageProperty.GetValue();
		}

		set
		{
			ItemImageProperty.SetValue(value);
		}
	}

	public EZData.Property<string> ItemNameProperty
	{
		get
		{
			return _privateItemNameProperty;
		}
	}
	
	public string ItemName
	{
		get
		{
			return ItemNameProperty.GetValue();
		}

		set
		{
			ItemNameProperty.SetValue(value);
		}
	}
	#endregion

	#region Class UI controls handling

	public CounselorHowToUpgradeContent(Data.CounselorData counselorData)
		: base(@"Counselor/CounselorHowToUpgradeContent")
	{
		_counselorData = counselorData;
		_counselor = CoreBase.Game.Dictionary.Counselors[_counselorData.Id];
	}

	public void CloseClick()
	{
		PanelManager.Back();
	}

	/// <summary>
	/// Reads ContentRoot, so that GameObject must be bound before the content transform is
	/// requested.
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

		var obtainInfo = CoreBase.Game.CounselorManager.CounselorsObtainInfo[_counselor.Id];
		// A PriceItemId of 0 or less means no price item, and ItemName and ItemImage then stay
		// unset.
		if (obtainInfo.PriceItemId > 0)
		{
			var item = CoreBase.Game.Dictionary.Items[obtainInfo.PriceItemId];
			// The localized name is looked up by item id and cast to string.
			ItemName = (string) Language.Items.Name[item.Id];
			SetImage(ItemImageProperty, item.IconURL);
		}

		// The middle row depends on the counselor: id 1 gets NeedAdvisor_Way_Text3, and every
		// other id gets NeedAdvisor_Way_Text2.
		var texts = new List<string>
		{
			Language.Advisor.NeedAdvisor_Way_Text1,
			_counselor.Id == 1 ? Language.Advisor.NeedAdvisor_Way_Text3 : Language.Advisor.NeedAdvisor_Way_Text2,
			Language.Advisor.NeedaAdvisor_Text,
		};
		// Rows are added back to back with no spacer, unlike the obtain content.
		foreach (var text in texts)
		{
			AddChild(IoCSetup.Resolve<CounselorHowToUpgradeItem>(text));
		}
	}
	#endregion
}
