/*
 * Presents one alliance city forge recipe as a bindable card. CreateControls copies the armor's
 * name, icon, hero level, silver price and learned state from Recipe into EZData properties. It
 * then lays the armor's material and armor prices out as one icon per unit across four slots,
 * right-aligned by GetMaterialOffset. Each filled slot, along with the hero level and silver
 * labels, registers a hint target on the HintControl passed in, and the handlers write their text
 * into one reused PanelData before pushing it to that control. ButtonClick sends a learned recipe
 * to crafting only when a Forge building exists.
 */
using System.Collections.Generic;
using Data;
using DictionaryInfo;

public class AllianceCityRecipeItem : DynamicControl
{
	/// <summary>
	/// Number of material slots on the card; both slot lists hold exactly this many entries, and
	/// GetMaterialOffset right-aligns the icons against it.
	/// </summary>
	private const int MaxMaterialsCount = 4;
	/// <summary>
	/// Slot textures in display order, index 0 being Material1; CreateControls writes to index
	/// offset plus unit count.
	/// </summary>
	private readonly List<EZData.Property<UnityEngine.Texture2D>> _materialTexures;
	/// <summary>
	/// Hint targets parallel to _materialTexures, so a slot's icon and its hint share the same
	/// index.
	/// </summary>
	private readonly List<HintTargetContext> _materialHints;

	protected readonly AllianceCityRecipe Recipe;
	/// <summary>
	/// Hint control supplied by the caller; every hint target on this card registers against it.
	/// </summary>
	private HintControl _hint;

	public AllianceCityRecipeItem(AllianceCityRecipe recipe, HintControl hint)
		: base("BuildingsPanel/AllianceCity/Forge/AllianceCityRecipeItem")
	{
		_hint = hint;
		Recipe = recipe;
		// Field initializers run before this constructor body, so the four material properties
		// already exist when they are listed here.
		_materialTexures = new List<EZData.Property<UnityEngine.Texture2D>> {_privateMaterial1Property, _privateMaterial2Property, _privateMaterial3Property, _privateMaterial4Property};
		// Material1Hint..Material4Hint return the HintTargetContext instances the hint properties
		// were created with, so this list holds those same objects.
		_materialHints = new List<HintTargetContext> { Material1Hint, Material2Hint, Material3Hint, Material4Hint };
	}

	/// <summary>
	/// Заголовок - свойство
	/// </summary>
	private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
	public EZData.Property<string> TitleProperty
	{
		get { return _privateTitleProperty; }
	}
	public string Title
	{
		get { return TitleProperty.GetValue(); }
		set { TitleProperty.SetValue(value); }
	}
	/// <summary>
	/// Иконка - свойство
	/// </summary>
	private readonly EZData.Property<UnityEngine.Texture2D> _privateImageProperty = new EZData.Property<UnityEngine.Texture2D>();
	public EZData.Property<UnityEngine.Texture2D> ImageProperty
	{
		get { return _privateImageProperty; }
	}
	public UnityEngine.Texture2D Image
	{
		get { return ImageProperty.GetValue(); }
		set { ImageProperty.SetValue(value); }
	}
	/// <summary>
	/// Изучено - свойство
	/// </summary>
	private readonly EZData.Property<bool> _privateLearnedProperty = new EZData.Property<bool>();
	public EZData.Property<bool> LearnedProperty
	{
		get { return _privateLearnedProperty; }
	}
	public bool Learned
	{
		get { return LearnedProperty.GetValue(); }
		set { LearnedProperty.SetValue(value); }
	}

	/// <summary>
	/// Уровень героя - свойство
	/// </summary>
	private readonly EZData.Property<string> _privateHeroLevelProperty = new EZData.Property<string>();
	public EZData.Property<string> HeroLevelProperty
	{
		get { return _privateHeroLevelProperty; }
	}
	public string HeroLevel
	{
		get { return HeroLevelProperty.GetValue(); }
		set { HeroLevelProperty.SetValue(value); }
	}
	/// <summary>
	/// Уровень героя, подсказка - свойство
	/// </summary>
	private readonly EZData.Property<HintTargetContext> _privateHeroLevelHintProperty = new EZData.Property<HintTargetContext>(new HintTargetContext(true));
	public EZData.Property<HintTargetContext> HeroLevelHintProperty
	{
		get { return _privateHeroLevelHintProperty; }
	}
	public HintTargetContext HeroLevelHint
	{
		get { return HeroLevelHintProperty.GetValue(); }
	}

	/// <summary>
	/// Серебро - свойство
	/// </summary>
	private readonly EZData.Property<string> _privateSilverProperty = new EZData.Property<string>();
	public EZData.Property<string> SilverProperty
	{
		get { return _privateSilverProperty; }
	}
	public string Silver
	{
		get { return SilverProperty.GetValue(); }
		set { SilverProperty.SetValue(value); }
	}
	/// <summary>
	/// Серебро, подсказка - свойство
	/// </summary>
	private readonly EZData.Property<HintTargetContext> _privateSilverHintProperty = new EZData.Property<HintTargetContext>(new HintTargetContext(true));
	public EZData.Property<HintTargetContext> SilverHintProperty
	{
		get { return _privateSilverHintProperty; }
	}
	public HintTargetContext SilverHint
	{
		get { return SilverHintProperty.GetValue(); }
	}

	/// <summary>
	/// Материал 1 - свойство
	/// </summary>
	private readonly EZData.Property<UnityEngine.Texture2D> _privateMaterial1Property = new EZData.Property<UnityEngine.Texture2D>();
	public EZData.Property<UnityEngine.Texture2D> Material1Property
	{
		get { return _privateMaterial1Property; }
	}
	public UnityEngine.Texture2D Material1
	{
		get { return Material1Property.GetValue(); }
		set { Material1Property.SetValue(value); }
	}
	/// <summary>
	/// Материал 1, подсказка - свойство
	/// </summary>
	private readonly EZData.Property<HintTargetContext> _privateMaterial1HintProperty = new EZData.Property<HintTargetContext>(new HintTargetContext(true));
	public EZData.Property<HintTargetContext> Material1HintProperty
	{
		get { return _privateMaterial1HintProperty; }
	}
	public HintTargetContext Material1Hint
	{
		get { return Material1HintProperty.GetValue(); }
	}

	/// <summary>
	/// Материал 2 - свойство
	/// </summary>
	private readonly EZData.Property<UnityEngine.Texture2D> _privateMaterial2Property = new EZData.Property<UnityEngine.Texture2D>();
	public EZData.Property<UnityEngine.Texture2D> Material2Property
	{
		get { return _privateMaterial2Property; }
	}
	public UnityEngine.Texture2D Material2
	{
		get { return Material2Property.GetValue(); }
		set { Material2Property.SetValue(value); }
	}
	/// <summary>
	/// Материал 2, подсказка - свойство
	/// </summary>
	private readonly EZData.Property<HintTargetContext> _privateMaterial2HintProperty = new EZData.Property<HintTargetContext>(new HintTargetContext(true));
	public EZData.Property<HintTargetContext> Material2HintProperty
	{
		get { return _privateMaterial2HintProperty; }
	}
	public HintTargetContext Material2Hint
	{
		get { return Material2HintProperty.GetValue(); }
	}


	/// <summary>
	/// Материал 3 - свойство
	/// </summary>
	private readonly EZData.Property<UnityEngine.Texture2D> _privateMaterial3Property = new EZData.Property<UnityEngine.Texture2D>();
	public EZData.Property<UnityEngine.Texture2D> Material3Property
	{
		get { return _privateMaterial3Property; }
	}
	public UnityEngine.Texture2D Material3
	{
		get { return Material3Property.GetValue(); }
		set { Material3Property.SetValue(value); }
	}
	/// <summary>
	/// Материал 3, подсказка - свойство
	/// </summary>
	private readonly EZData.Property<HintTargetContext> _privateMaterial3HintProperty = new EZData.Property<HintTargetContext>(new HintTargetContext(true));
	public EZData.Property<HintTargetContext> Material3HintProperty
	{
		get { return _privateMaterial3HintProperty; }
	}
	public HintTargetContext Material3Hint
	{
		get { return Material3HintProperty.GetValue(); }
	}


	/// <summary>
	/// Материал 4 - свойство
	/// </summary>
	private readonly EZData.Property<UnityEngine.Texture2D> _privateMaterial4Property = new EZData.Property<UnityEngine.Texture2D>();
	public EZData.Property<UnityEngine.Texture2D> Material4Property
	{
		get { return _privateMaterial4Property; }
	}
	public UnityEngine.Texture2D Material4
	{
		get { return Material4Property.GetValue(); }
		set { Material4Property.SetValue(value); }
	}
	/// <summary>
	/// Материал 4, подсказка - свойство
	/// </summary>
	private readonly EZData.Property<HintTargetContext> _privateMaterial4HintProperty = new EZData.Property<HintTargetContext>(new HintTargetContext(true));
	public EZData.Property<HintTargetContext> Material4HintProperty
	{
		get { return _privateMaterial4HintProperty; }
	}
	public HintTargetContext Material4Hint
	{
		get { return Material4HintProperty.GetValue(); }
	}


	/// <summary>
	/// Описывает отношение ресурса к предмету (Для Forge)
	/// </summary>
	private struct Condition
	{
		/// <summary>
		/// True when Id names a material and false when it names an armor; it decides which name
		/// table the slot hint reads.
		/// </summary>
		public readonly bool IsMaterial;
		public readonly int Id;

		public Condition(bool isMaterial, int id)
		{
			IsMaterial = isMaterial;
			Id = id;
		}
	}

	/// <summary>
	/// One entry per filled slot, in the same order as the icons, never more than MaxMaterialsCount
	/// because the fill loops stop there.
	/// </summary>
	private readonly List<Condition> _conditions = new List<Condition>(MaxMaterialsCount);

	/// <summary>
	/// Shared by all three hint handlers; each overwrites the text entry before pushing it, so the
	/// hint shows whichever target fired last.
	/// </summary>
	private PanelData _hintData = new PanelData();

	/// <summary>
	/// Кликнули на кнопку - обработчик
	/// </summary>
	public void ButtonClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		// Unlearned recipes open only the recipe panel; the forge check below is skipped.
		if (!Learned)
		{
			PanelManager.OpenRecipePanel(Recipe.Id);
			return;
		}

		// A learned recipe can be crafted only when a Forge exists; without one an alert is shown
		// whose action is PanelManager.Back.
		if (DataHelper.GetBuildingByType(BuildingType.Forge) != null)
		{
			PanelManager.OpenCraftArmorPanel(Recipe.Armor);
		}
		else
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ToPerformThisActionYouHaveToBuildForge, PanelManager.Back, Language.Common.Close);
		}
	}

	/// <summary>
	/// Количество условий необходимых для создания этого предмета
	/// </summary>
	protected int ConditionsCount { get { return _conditions.Count; } }

	protected override void CreateControls()
	{
		base.CreateControls();

		Title = Recipe.Armor.Name;
		SetImage(ImageProperty, Recipe.Armor.IconURL);

		// Learned is recomputed from DataHelper on every CreateControls rather than taken from
		// Recipe, and ButtonClick branches on it.
		Learned = DataHelper.HasAllianceCityRecipe(Recipe.Id);

		HeroLevel = Helper.FormatNumberWithSeparator(Recipe.Armor.MinHeroLevel);

		// A null ResourcePrice is shown as "0"; SilverHintHandler later reuses this same string.
		Silver = Recipe.Armor.ResourcePrice != null ? Helper.ConvertIntNumberToString(Recipe.Armor.ResourcePrice.Value, 10000, true) : "0";

		int materialsCount = 0;
		// Cleared so that running CreateControls again does not append to conditions left from an
		// earlier build.
		_conditions.Clear();

		// Example: 2 units of one material plus 1 armor give offset 1, so slots 1 and 2 show the
		// material, slot 3 shows the armor, and slot 0 stays empty.
		int materialOffset = GetMaterialOffset();

		// Materials are laid out before armors, and each price adds one icon per unit of p.Value,
		// so a material needed three times fills three slots.
		foreach (var p in Recipe.Armor.MaterialSimplePrices.Values)
		{
			for (int i = 0; i < p.Value; ++i)
			{
				SetImage(_materialTexures[materialOffset + materialsCount], CoreBase.Game.Dictionary.Materials[p.MaterialId].Icon);
				_conditions.Add(new Condition(true, p.MaterialId));
				++materialsCount;
				// Stops at four filled slots, and the outer check repeats the test so the foreach
				// ends as well. The default offset is 0 whenever units reach four, so the highest
				// index written is 3.
				if (materialsCount >= _materialTexures.Count)
				{
					break;
				}
			}
			if (materialsCount >= _materialTexures.Count)
			{
				break;
			}
		}

		// Armor prices fill the slots left after the materials, with the same per-unit expansion
		// and the same four-slot cap.
		foreach (var p in Recipe.Armor.ArmorSimplePrices.Values)
		{
			for (int i = 0; i < p.Value; ++i)
			{
				SetImage(_materialTexures[materialOffset + materialsCount], CoreBase.Game.Dictionary.Armors[p.ArmorId].IconURL);
				_conditions.Add(new Condition(false, p.ArmorId));
				++materialsCount;
				if (materialsCount >= _materialTexures.Count)
				{
					break;
				}
			}
			if (materialsCount >= _materialTexures.Count)
			{
				break;
			}
		}

		HeroLevelHint.Register(_hint, this, HeroLevelHintHandler);
		SilverHint.Register(_hint, this, SilverHintHandler);

		// Hints go only on filled slots, at the same offset as their icons, so empty leading slots
		// get no hint.
		for (int i = 0; i < _conditions.Count; ++i)
		{
			// Copied into a local inside the loop so each lambda captures its own condition
			// instead of sharing one variable.
			Condition condition = _conditions[i];
			// The name is looked up when the hint fires, by Id, from Language.Materials or
			// Language.Armors depending on IsMaterial.
			_materialHints[materialOffset + i].Register(_hint, this, () => HintHandler(condition.IsMaterial ? Language.Materials.Name[condition.Id].Value : Language.Armors.Armors_Name[condition.Id].Value));
		}
	}

	/// <summary>
	/// Sums every unit of every price as a long and returns how many leading slots stay empty,
	/// which is 4 minus the units clamped at 0. For example, 1 unit gives 3 and six units give 0.
	/// An override moves where the icons start, and the offset plus the filled slots must stay
	/// within the four slots because the index is not checked.
	/// </summary>
	protected virtual int GetMaterialOffset()
	{
		long units = 0;
		foreach (var p in Recipe.Armor.MaterialSimplePrices.Values)
			units += p.Value;
		foreach (var p in Recipe.Armor.ArmorSimplePrices.Values)
			units += p.Value;
		return (int)System.Math.Max(0, MaxMaterialsCount - units);
	}

	private void HeroLevelHintHandler()
	{
		// Puts the minimum hero level into the Level format string of Language.Attack_Dialog.
		_hintData.Set("text", FormatHintText(string.Format(Language.Attack_Dialog.Level, Recipe.Armor.MinHeroLevel)));
		_hint.SetData(_hintData);
	}

	private void SilverHintHandler()
	{
		// Uses the already formatted Silver label, so the hint matches what the card shows.
		_hintData.Set("text", FormatHintText(string.Format("{0}: {1}", Language.Common.Silver, Silver)));
		_hint.SetData(_hintData);
	}

	private void HintHandler(string name)
	{
		_hintData.Set("text", FormatHintText(name));
		_hint.SetData(_hintData);
	}

	/// <summary>
	/// Переопределите этот метод для изменения цвета текста подсказки.
	/// </summary>
	/// <param name="text">Исходная строка</param>
	/// <returns>Отформатированная строка для подсказки</returns>
	protected virtual string FormatHintText(string text)
	{
		// [FFFAAD] opens an NGUI color span and [-] closes it, restoring the previous color.
		return string.Format("[FFFAAD]{0}[-]", text);
	}

}
