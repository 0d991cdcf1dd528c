/*
 * Shows a counselor after a quality upgrade: avatar, colored quality name, quality color, the
 * level cap of the new quality and one CounselorUpgradedBonusItem per passive skill. Each row
 * compares the skill's value at the current quality with its value one quality lower, or at the
 * start quality itself when the counselor is still at it. The constructor resolves the dictionary
 * entry from the counselor data's Id, and CreateControls reads the QualityUpgrades entries for
 * both qualities. ContentTransform points at the bound BonusesRoot, and the "crown" sound is
 * deferred through Helper.WaitFrame with 50.
 */
using System.Collections.Generic;
using UnityEngine;
using EZData;
using Data;
using Braredex.Vikings.Server.API.Counselor;

/// <summary>
/// Dialog that informs player when counselor is upgraded
/// </summary>
public class CounselorUpgradedContent : DynamicControl
{
	#region Class members declaration
	private DictionaryInfo.Counselor _counselor;
	private Data.CounselorData _counselorData;
	#endregion

	//----------------------------------------------------------------------------------
	#region Class EZData fields

	private readonly EZData.Property<Texture2D> _privateAvatarProperty = new EZData.Property<Texture2D>();
	private readonly EZData.Property<string> _privateQualityTextProperty = new EZData.Property<string>();
	private readonly EZData.Property<int> _privateMaxLevelProperty = new EZData.Property<int>();
	private readonly EZData.Property<string> _privateQualityColorProperty = new EZData.Property<string>();
	private readonly EZData.Property<GameObject> _privateBonusesRootProperty = new EZData.Property<GameObject>();

	public EZData.Property<Texture2D> AvatarProperty
	{
		get
		{
			return _privateAvatarProperty;
		}
	}

	public Texture2D Avatar
	{
		get
		{
			return AvatarProperty.GetValue();
		}

		set
		{
			AvatarProperty.SetValue(value);
		}
	}
	public EZData.Property<string> QualityTextProperty
	{
		get
		{
			return _privateQualityTextProperty;
		}
	}

	public string QualityText
	{
		get
		{
			return QualityTextProperty.GetValue();
		}

		set
		{
			QualityTextProperty.SetValue(value);
		}
	}
	public EZData.Property<int> MaxLevelProperty
	{
		get
		{
			return _privateMaxLevelProperty;
		}
	}

	public int MaxLevel
	{
		get
		{
			return MaxLevelProperty.GetValue();
		}

		set
		{
			MaxLevelProperty.SetValue(value);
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
	public EZData.Property<GameObject> BonusesRootProperty
	{
		get
		{
			return _privateBonusesRootProperty;
		}
	}

	public GameObject BonusesRoot
	{
		get
		{
			return BonusesRootProperty.GetValue();
		}

		set
		{
			BonusesRootProperty.SetValue(value);
		}
	}
	#endregion

	#region Class custom handling

	

	public CounselorUpgradedContent(CounselorData counselorData) : base(@"Counselor/CounselorUpgradedContent")
	{
		_counselorData = counselorData;
		_counselor = CoreBase.Game.Dictionary.Counselors[_counselorData.Id];
	}

	public void OnCloseClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.Back();
	}
	#endregion

	#region Class UI controls handling

	

	/// <summary>
	/// BonusesRoot must be bound before this transform is read.
	/// </summary>
	public override Transform ContentTransform
	{
		get
		{
			return BonusesRoot.transform;
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		SetImage(AvatarProperty, _counselor.Icon);
		QualityText = LanguageHelper.GetColoredCounselorQualityName(_counselorData.Quality);
		QualityColor = GetCounselorQualityColor(_counselorData.Quality);
		// The cap shown is the MaxLevel of the upgrade entry for the current quality.
		MaxLevel = _counselor.QualityUpgrades[_counselorData.Quality].MaxLevel;

		// Steps back one quality by enum arithmetic, except at the start quality, where it stays
		// put instead of going below it; both lists are then the same entry and every increase is
		// 0.
		var counselorPreviousQuality = _counselorData.Quality == _counselor.StartQuality ? _counselor.StartQuality : _counselorData.Quality - 1;

		var counselorQualityUpgradePassiveSkills = _counselor.QualityUpgrades[_counselorData.Quality].PassiveSkills;
		var counselorPreviousQualityUpgradePassiveSkills = _counselor.QualityUpgrades[counselorPreviousQuality].PassiveSkills;

		foreach (var counselorQualityUpgradePassiveSkill in counselorQualityUpgradePassiveSkills)
		{
			var skillId = counselorQualityUpgradePassiveSkill.Key;
			var counselorQualityUpgradePassiveSkillValue = counselorQualityUpgradePassiveSkill.Value;
			// Expects the previous quality to list every skill id of the current one.
			var counselorPreviousQualityUpgradePassiveSkillValue = counselorPreviousQualityUpgradePassiveSkills[skillId];

			var effect = CoreBase.Game.Dictionary.Effects[skillId];

			// Values are cast to float before formatting.
			var value = (float) counselorQualityUpgradePassiveSkillValue.Value;
			// Example: a skill worth 8 before and 10 now gives a value of 10 and an increase of 2.
			var additionalValue = (float) (counselorQualityUpgradePassiveSkillValue.Value - counselorPreviousQualityUpgradePassiveSkillValue.Value);

			var valueString = DataHelper.FormatEffectBonusValue(effect, value);
			var addValueString = string.Empty;

			// Differences within 0.0001 of zero count as unchanged and leave the increase string
			// empty, so float rounding noise never shows as a bonus.
			if (Mathf.Abs(additionalValue) > 0.0001f)
			{
				// Passes true as the third argument, unlike the call for the value string.
				addValueString = DataHelper.FormatEffectBonusValue(effect, additionalValue, true);
			}

			// Rows appear in the iteration order of the current quality's skill collection.
			AddChild(IoCSetup.Resolve<CounselorUpgradedBonusItem>(LanguageHelper.GetEffectBonusName(effect), valueString, addValueString));
		}

		Helper.WaitFrame(50, () =>
		{
			SoundManager.Instance.PlaySoundByName("crown");
		});
	}

	/// <summary>
	/// Virtual hook for the quality color; the default defers to DataHelper.
	/// </summary>
	protected virtual string GetCounselorQualityColor(CounselorQuality quality)
	{
		return DataHelper.GetCounselorQualityColor(quality);
	}
	#endregion
}
