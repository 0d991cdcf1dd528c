/*
 * Shared base for the max-level notices. It stores the counselor's dictionary entry and data, and
 * in CreateControls binds a data provider plus the current quality's name and color. Subclasses
 * pass their own prefab name, call base.CreateControls before adding their own values, and can
 * override GetCounselorQualityColor to change where the color comes from. CloseClick plays a click
 * sound before going back.
 */
using UnityEngine;
using Braredex.Vikings.Server.API.Counselor;
using EZData;


/// <summary>
/// Dialog that informs player when he tries to put counselor on place, but reaches current
/// max quality found of counselor's passive skills level
/// </summary>
public abstract class CounselorMaxLevelReachedBaseContent : DynamicControl
{
	protected DictionaryInfo.Counselor _counselor;
	protected Data.CounselorData _counselorData;

	/// <summary>
	/// Holds the provider in an EZData variable context that starts as null until CreateControls
	/// assigns it.
	/// </summary>
	private readonly EZData.VariableContext<HumanDataProvider> HumanProviderEzVariableContext = new EZData.VariableContext<HumanDataProvider>(null);
	private readonly EZData.Property<string> _privateQualityNameProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateQualityColorProperty = new EZData.Property<string>();

	public CounselorMaxLevelReachedBaseContent(DictionaryInfo.Counselor counselor, Data.CounselorData counselorData, string prefabName)
		: base(prefabName)
	{
		_counselor = counselor;
		_counselorData = counselorData;
	}

	public HumanDataProvider HumanProvider
	{
		get
		{
			return HumanProviderEzVariableContext.Value;
		}

		set
		{
			HumanProviderEzVariableContext.Value = value;
		}
	}
	
	public EZData.Property<string> QualityNameProperty
	{
		get
		{
			return _privateQualityNameProperty;
		}
	}

	public string QualityName
	{
		get
		{
			return QualityNameProperty.GetValue();
		}

		set
		{
			QualityNameProperty.SetValue(value);
		}
	}
	public EZData.Property<string> QualityColorProperty
	{
		get
		{
			return _privateQualityColorProperty;
		}
	}

	public string QualityColor
	{
		get
		{
			return QualityColorProperty.GetValue();
		}

		set
		{
			QualityColorProperty.SetValue(value);
		}
	}
	
	#region Class custom handling

	public void CloseClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.Back();
	}
	#endregion

	#region Class UI control handling
	
	protected override void CreateControls()
	{
		base.CreateControls();
		var quality = _counselorData.Quality;
		// The provider is rebuilt from the counselor data each time the controls are created.
		HumanProvider = CounselorDataProvider.Create(_counselorData);
		QualityName = LanguageHelper.GetCounselorQualityName(quality);
		// Goes through the virtual hook, so a subclass can change only the color.
		QualityColor = GetCounselorQualityColor(quality);
	}

	protected virtual string GetCounselorQualityColor(CounselorQuality quality)
	{
		return DataHelper.GetCounselorQualityColor(quality);
	}
	#endregion
}
