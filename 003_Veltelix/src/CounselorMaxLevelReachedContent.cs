/*
 * Extends the max-level notice with the quality the counselor can reach next. After the base binds
 * the current quality, CreateControls reads NextQuality from the QualityUpgrades entry for the
 * current quality and binds that quality's name and color, plus the counselor icon.
 * CounselorMaxLevelReachedDialog picks this content only when the counselor's quality is below
 * MaxQuality, so an upgrade entry with a next quality is expected.
 */
using System.Collections.Generic;
using UnityEngine;
using Braredex.Vikings.Server.API.Counselor;


/// <summary>
/// Dialog that informs player when he tries to put counselor on place, but reaches current
/// max quality found of counselor's passive skills level
/// </summary>
public partial class CounselorMaxLevelReachedContent : CounselorMaxLevelReachedBaseContent
{
	public CounselorMaxLevelReachedContent(DictionaryInfo.Counselor counselor, Data.CounselorData counselorData) : base(counselor, counselorData, @"Counselor/CounselorMaxLevelReachedContent")
	{
	}

	#region Class UI control handling
	
	protected override void CreateControls()
	{
		base.CreateControls();
		// Requires an upgrade entry keyed by the current quality.
		CounselorQuality nextQuality = _counselor.QualityUpgrades[_counselorData.Quality].NextQuality;
		NextQualityName = LanguageHelper.GetCounselorQualityName(nextQuality);
		// The next quality's color comes straight from DataHelper, not through the virtual
		// GetCounselorQualityColor.
		NextQualityColor = DataHelper.GetCounselorQualityColor(nextQuality);
		// The icon is taken from the dictionary entry found by the counselor's id.
		SetImage(IconProperty, CoreBase.Game.Dictionary.Counselors[_counselor.Id].Icon);
	}
	#endregion

	/// <summary>
	/// Bound by the prefab alongside the base's current-quality name and color.
	/// </summary>
	private readonly EZData.Property<string> _privateNextQualityNameProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateNextQualityColorProperty = new EZData.Property<string>();
	private readonly EZData.Property<UnityEngine.Texture2D> _privateIconProperty = new EZData.Property<UnityEngine.Texture2D>();

	public EZData.Property<string> NextQualityNameProperty
	{
		get
		{
			return _privateNextQualityNameProperty;
		}
	}

	public string NextQualityName
	{
		get
		{
			return NextQualityNameProperty.GetValue();
		}

		set
		{
			NextQualityNameProperty.SetValue(value);
		}
	}
	public EZData.Property<string> NextQualityColorProperty
	{
		get
		{
			return _privateNextQualityColorProperty;
		}
	}

	public string NextQualityColor
	{
		get
		{
			return NextQualityColorProperty.GetValue();
		}

		set
		{
			NextQualityColorProperty.SetValue(value);
		}
	}
	public EZData.Property<UnityEngine.Texture2D> IconProperty
	{
		get
		{
			return _privateIconProperty;
		}
	}

	public Texture2D Icon
	{
		get
		{
			return IconProperty.GetValue();
		}

		set
		{
			IconProperty.SetValue(value);
		}
	}
}
