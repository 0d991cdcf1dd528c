/*
 * Shows an enemy player's counselor: its name, level, coloured quality text, model sprite and six
 * armor slots. The constructor resolves the dictionary counselor by the statistic's counselor id
 * and keeps the player's counselor data. CreateControls writes the bound properties and builds
 * slot contexts numbered 1 to 6, each updated from the counselor data and wired to
 * SlotClickedHandler. A click on an unlocked slot finds the player's armor in that slot and opens
 * the enemy armor panel for it.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>Класс контента вкладки с информацией о советнике</summary>
public class EnemyPlayerCounselorTabContent : DynamicControl
{
    protected DictionaryInfo.Counselor _counselor;
    protected Data.CounselorData _counselorData;
    protected Data.UserStatistic _userStatistic;

    private readonly EZData.Property<UnityEngine.Sprite> _privateCounselorModelProperty = new EZData.Property<UnityEngine.Sprite>();
	/// <summary>Доступ к PrivateCounselorModel</summary>
	public EZData.Property<UnityEngine.Sprite> CounselorModelProperty
	{
		get { return _privateCounselorModelProperty; }
	}

	/// <summary>CounselorModel</summary>
	public UnityEngine.Sprite CounselorModel
	{
		get { return CounselorModelProperty.GetValue(); }
		set { CounselorModelProperty.SetValue(value); }
	}
	private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();
	/// <summary>Доступ к PrivateName</summary>
	public EZData.Property<string> NameProperty
	{
		get { return _privateNameProperty; }
	}

	/// <summary>Name</summary>
	public string Name
	{
		get { return NameProperty.GetValue(); }
		set { NameProperty.SetValue(value); }
	}
	private readonly EZData.Property<string> _privateQualityProperty = new EZData.Property<string>();
	/// <summary>Доступ к PrivateQuality</summary>
	public EZData.Property<string> QualityProperty
	{
		get { return _privateQualityProperty; }
	}

	/// <summary>Quality</summary>
	public string Quality
	{
		get { return QualityProperty.GetValue(); }
		set { QualityProperty.SetValue(value); }
	}
	private readonly EZData.Property<int> _privateLevelProperty = new EZData.Property<int>();
	/// <summary>Доступ к PrivateLevel</summary>
	public EZData.Property<int> LevelProperty
	{
		get { return _privateLevelProperty; }
	}

	/// <summary>Level</summary>
	public int Level
	{
		get { return LevelProperty.GetValue(); }
		set { LevelProperty.SetValue(value); }
	}
	/// <summary>
	/// Slot contexts are added in CreateControls and each is cleaned in Clean.
	/// </summary>
	private readonly EZData.Collection<CounselorArmorSlotContext> _privateArmorSlots = new EZData.Collection<CounselorArmorSlotContext>(false);
	/// <summary>Доступ к PrivateArmorSlots</summary>
	public EZData.Collection<CounselorArmorSlotContext> ArmorSlots
	{
		get { return _privateArmorSlots; }
	}

    /// <summary>Конструктор</summary>
    public EnemyPlayerCounselorTabContent(Data.UserStatistic userStatistic)
        : base("EnemyPlayerPanel/CounselorTabContent")
    {
        _userStatistic = userStatistic;
        // Requires userStatistic.Counselor to be set, since its Id is the dictionary key.
        _counselor = CoreBase.Game.Dictionary.Counselors[userStatistic.Counselor.Id];
        _counselorData = userStatistic.Counselor;
    }

    /// <summary>Создание элементов</summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        Name = _counselor.Name;
        Level = _counselorData.Level;
        // The quality level comes from the player's counselor data, while the name and model above
        // come from the dictionary entry.
        Quality = LanguageHelper.GetColoredCounselorQualityName(_counselorData.Quality, "{0}{1}[-]");
        SetImage(CounselorModelProperty, _counselor.Model);

        // Slot numbers run from 1 to 6; these are the SlotId values matched against armors on
        // click.
        for (int i = 0; i < 6; i++)
        {
            var item = IoCSetup.Resolve<EnemyCounselorArmorSlotContext>(_counselor, i + 1);
            item.Clicked += SlotClickedHandler;
            // Each context receives the player's counselor data right after its click handler is
            // attached.
            item.UpdateData(_counselorData);
            ArmorSlots.Add(item);
        }

    }

    /// <summary>
    /// The base cleanup runs first, then every slot context cleans itself.
    /// </summary>
    public override void Clean()
    {
        base.Clean();
        foreach (var slot in ArmorSlots.Items)
        {
            slot.Clean();
        }
    }

    private void SlotClickedHandler(CounselorArmorSlotContext slot)
    {
        // Locked slots and counselors with no armor return before the click sound plays.
        if (slot.Locked || _userStatistic.Counselor.Armors.List.Count < 1)
        {
            return;
        }
        SoundManager.Instance.PlaySoundByName("click_base");
        // Only the first armor whose SlotId equals the slot is opened; if none matches, the click
        // sound has played but no panel opens.
        foreach (Data.ArmorData armor in _userStatistic.Counselor.Armors.List)
        {
            if (armor.SlotId != slot.SlotId)
            {
                continue;
            }
            var armorInfo = CoreBase.Game.Dictionary.Armors[armor.Id];
            // The panel gets the armor data, its dictionary entry and a provider built from the
            // counselor data.
            PanelManager.OpenEnemyArmorPanel(armor, armorInfo, CounselorDataProvider.Create(_counselorData));
            break;
        }
    }
}
