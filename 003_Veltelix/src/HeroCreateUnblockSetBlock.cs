/*
 * Shows one hero-set slot taken from the game dictionary and decides its state in UpdateData. A
 * slot that already holds a saved set is available and offers saving. A slot beyond the next one
 * to unlock asks the user to open the previous slot first. The next slot to unlock shows how many
 * memory points are still needed. The buttons open the create dialog or the add-points panel for
 * this slot's set id. The block refreshes on hero level and hero change events and unsubscribes in
 * Clean.
 */
using System.Collections.Generic;
using System.Linq;

public class HeroCreateUnblockSetBlock : DynamicControl
{
	private readonly DictionaryInfo.HeroSet _heroSet;

	private readonly EZData.Property<string> _privateTitleProperty;

	private readonly EZData.Property<string> _privateDescriptionProperty;

	private readonly EZData.Property<bool> _privateCanCreateSaveProperty;

	private readonly EZData.Property<bool> _privateUnblockIsActiveProperty;

	public EZData.Property<string> TitleProperty
	{
		get
		{
			return _privateTitleProperty;
		}
	}

	public string Title
	{
		get
		{
			return TitleProperty.GetValue();
		}
		set
		{
			TitleProperty.SetValue(value);
		}
	}

	public EZData.Property<string> DescriptionProperty
	{
		get
		{
			return _privateDescriptionProperty;
		}
	}

	public string Description
	{
		get
		{
			return DescriptionProperty.GetValue();
		}
		set
		{
			DescriptionProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> CanCreateSaveProperty
	{
		get
		{
			return _privateCanCreateSaveProperty;
		}
	}

	public bool CanCreateSave
	{
		get
		{
			return CanCreateSaveProperty.GetValue();
		}
		set
		{
			CanCreateSaveProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> UnblockIsActiveProperty
	{
		get
		{
			return _privateUnblockIsActiveProperty;
		}
	}

	public bool UnblockIsActive
	{
		get
		{
			return UnblockIsActiveProperty.GetValue();
		}
		set
		{
			UnblockIsActiveProperty.SetValue(value);
		}
	}

	protected virtual string DescriptionCanCreateSaveText
	{
		get
		{
			return Language.SetHero.ToSaveCurrentSetHeroSlotPress;
		}
	}

	protected virtual string SlotIsActiveDescriptionText
	{
		get
		{
			return Language.SetHero.YouNeedOpenPreviousSlot;
		}
	}

	public HeroCreateUnblockSetBlock(DictionaryInfo.HeroSet heroSet)
		: base("Hero/HeroSets/HeroCreateUnblockSetBlock")
	{
		EZData.Property<string> property = new EZData.Property<string>();
		EZData.Property<string> property2 = new EZData.Property<string>();
		EZData.Property<bool> property3 = new EZData.Property<bool>();
		EZData.Property<bool> property4 = new EZData.Property<bool>();
		_privateTitleProperty = property;
		_privateDescriptionProperty = property2;
		_privateCanCreateSaveProperty = property3;
		_privateUnblockIsActiveProperty = property4;
		_heroSet = heroSet;
	}

	public void CreateSetBtnClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelData panelData = new PanelData();
		// Only "setId" is put into the panel data; no "edit" entry is added.
		panelData.Set("setId", _heroSet.SetId);
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<CreateChangeHeroSetDialog>(), panelData, -1f);
	}

	public void UnblockBtnClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.ShowHeroSetsAddPointsPanel(_heroSet.SetId);
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.HeroManager.HeroLevelChanged -= HeroUpdateHandler;
		CoreBase.Game.HeroManager.HeroChanged -= HeroUpdateHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		UpdateData();
		CoreBase.Game.HeroManager.HeroLevelChanged += HeroUpdateHandler;
		CoreBase.Game.HeroManager.HeroChanged += HeroUpdateHandler;
	}

	/// <summary>
	/// Virtual so subclasses can change the text. The point count is formatted with separators
	/// before being placed into the localized message.
	/// </summary>
	protected virtual string GetSlotNotActiveDescriptionText(float points)
	{
		return string.Format(Language.SetHero.InsufficientMemoryPoints, Helper.FormatNumberWithSeparator(points));
	}

	private void UpdateData()
	{
		Data.HeroData hero = CoreBase.Game.User.CurrentCity.Hero;
		List<KeyValuePair<int, HeroSetData>> list = hero.Sets.ToList();
		List<KeyValuePair<int, DictionaryInfo.HeroSet>> list2 = CoreBase.Game.Dictionary.HeroSets.ToList();
		// Last user set id, taken in the enumeration order of hero.Sets. With no user sets it is
		// the first dictionary slot id minus one. Example: user sets 1 and 2 give 2, so slot 3 is
		// the next to unlock and slot 4 is locked. With no sets and a first dictionary id of 1,
		// the value is 0.
		int num = (list.Count > 0) ? list[list.Count - 1].Value.SetId : (list2[0].Value.SetId - 1);
		foreach (KeyValuePair<int, HeroSetData> item in hero.Sets)
		{
			if (item.Value.SetId == _heroSet.SetId)
			{
				CanCreateSave = true;
				break;
			}
		}
		if (CanCreateSave)
		{
			Title = Language.SetHero.AvailableSlot;
			Description = DescriptionCanCreateSaveText;
			UnblockIsActive = true;
		}
		else if (_heroSet.SetId != list2[0].Value.SetId && _heroSet.SetId > num + 1)
		{
			Title = Language.SetHero.InaccessibleSlot;
			Description = SlotIsActiveDescriptionText;
			UnblockIsActive = false;
		}
		else
		{
			Title = Language.SetHero.InaccessibleSlot;
			// Points still missing, clamped at zero. For example, 500 required with 320 owned
			// leaves 180, and 600 owned shows 0.
			float num2 = (float)_heroSet.RequeredPoints - hero.SetsPoints;
			if (num2 < 0f)
			{
				num2 = 0f;
			}
			Description = GetSlotNotActiveDescriptionText(num2);
			UnblockIsActive = true;
		}
	}

	private void HeroUpdateHandler(int v)
	{
		UpdateData();
	}
}
