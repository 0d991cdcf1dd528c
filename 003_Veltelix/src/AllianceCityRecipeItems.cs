/*
 * Lists the alliance city recipes for one ProtectionType inside a Scroll, together with an
 * empty-state block and a progress block for research. CreateControls builds the fixed frame.
 * RecipeUpdated rebuilds the scroll contents between LockUpdate calls and keeps the scroll
 * position under a key for each type. Each recipe is first added as a RecipeContainer of estimated
 * size, and its item and boosts controls are created only when the scroll first reports it
 * visible. Subclasses adjust spacing, ordering and the control for each recipe through the virtual
 * hooks.
 */
using System.Collections.Generic;
using Data;
using Assets.Scripts.NGUIScripts.Dynamic.Controls.Common.Hint;
using Assets.Scripts.NGUIScripts.Dynamic.Controls.Common.Hint.Craft;
using Braredex.Vikings.Server.API.Dictionary;
using DictionaryInfo;

public class AllianceCityRecipeItems : BaseBlock
{
	public readonly ProtectionType ProtectionType;

    protected Scroll Scroll;
	private int recipesCount;
	private AllianceCityRecipeItemsEmpty EmptyBlock;
	private AllianceCityRecipeResearchProgressBlock _armorProgress;
	private HintControl _hint;
	private CraftHintControlOnlyNames _boostsHint;
	private IColorsHelper Color;

	/// <summary>
	/// Placeholder size for a recipe container before its content exists, used to lay out items not
	/// yet built.
	/// </summary>
	protected readonly Point _estimateRecipeItemSize = new Point(768, 384, 0);

	/// <summary>
	/// Конструктор
	/// </summary>
	/// <param name="type">Тип защиты, по которому отбираются рецепты</param>
	public AllianceCityRecipeItems(ProtectionType type)
        : base("EmptyControl")
    {
        ProtectionType = type;
    }

    public override Point PreferableSize { get { return new Point(768, 0); } }

    /// <summary>
    /// Очистка
    /// </summary>
    public override void Clean()
    {
        // The position is saved before the reference is dropped, so a later rebuild can restore it
        // under the same key.
        if (Scroll != null)
            Scroll.SavePosition(ScrollPositionKey);

        Scroll = null;

        base.Clean();

        if (_hint != null)
            _hint.Clean();

        if (_boostsHint != null)
            _boostsHint.Clean();
    }

	protected virtual void AddTopSpacing()
	{
		
	}

	protected virtual void AddBottomSpacing()
	{
		AddChild(new VBorderSpacingControl(11));
	}

	protected virtual void AddTopScrollSpacing(Scroll scroll)
	{
		
	}


	/// <summary>
	/// Создает контролы на панели
	/// </summary>
	protected override void CreateControls()
	{
		Scroll = new Scroll();
		recipesCount = 0;

		AddTopSpacing();
		AddChild(Scroll);
		Scroll.DisableInvisibleItems = true;
		AddTopScrollSpacing(Scroll);

		AddChild(EmptyBlock = IoCSetup.Resolve<AllianceCityRecipeItemsEmpty>(ProtectionType));
		AddBottomSpacing();

		Scroll.Update();

		// Recipe containers build their content only after this event reports them visible.
		Scroll.ItemVisibleChanged += ItemVisibleChangedHandler;

		// Both hint controls are shared by every recipe container and are cleaned in Clean.
		_hint = new HintControl(Instance);
		_boostsHint = new CraftHintControlOnlyNames(Instance);

		base.CreateControls();
	}

	/// <summary>
	/// Обработчик события изменения Recipe
	/// </summary>
	protected override void RecipeUpdated()
	{
		base.RecipeUpdated();

		LockUpdate(true);

		// Saved before the children are cleared and restored after the rebuild, so the list keeps
		// its scroll offset.
		Scroll.SavePosition(ScrollPositionKey);

		// Hint targets of the old items are unregistered before those items are removed.
		_hint.UnregisterAllTargets();
		Scroll.CleanChilds();
		// CleanChilds also removes the top scroll spacing, so the hook runs again before new items
		// are added.
		AddTopScrollSpacing(Scroll);
		if (_armorProgress != null)
		{
			_armorProgress.Clean();
			_armorProgress = null;
		}
		
		FillItems();

		// Only the first entry of RecipeResearches gets a progress block, because the loop breaks
		// after one.
		foreach (var armor in CoreBase.Game.User.AllianceCity.RecipeResearches.Values)
		{
			AddChild(_armorProgress = new AllianceCityRecipeResearchProgressBlock(armor), Scroll);
			break;
		}

		// The empty block shows only when no recipes are listed and no progress block exists, and
		// the scroll is hidden in exactly that case.
		EmptyBlock.Visible = recipesCount == 0 && _armorProgress == null;
		Scroll.Visible = !EmptyBlock.Visible;
        
        LockUpdate(false);

		Scroll.RestorePosition(ScrollPositionKey);
    }

	/// <summary>
	/// Заполняет контролы рецептов
	/// </summary>
	private void FillItems()
	{
		var learned = CoreBase.Game.User.AllianceCity.RecipeResearches;
		var recipes = new List<AllianceCityRecipe>(CoreBase.Game.Dictionary.AllianceCityRecipes.Count);

		foreach (AllianceCityRecipe recipe in CoreBase.Game.Dictionary.AllianceCityRecipes.Values)
		{
			// Recipes whose Id is a key of RecipeResearches are left out of the list.
			if (recipe.Armor.ProtectionType == ProtectionType && !learned.ContainsKey(recipe.Id))
			{
				recipes.Add(recipe);
			}
		}
		recipes.Sort(CompareCraftArmorItems);
		AddRecipes(recipes);
	}

	protected virtual int CompareCraftArmorItems(AllianceCityRecipe a, AllianceCityRecipe b)
	{
		// Recipes the user does not have sort before those the user has. Ties go to the higher
		// MinHeroLevel first and then to the name in ascending invariant order. Example: with a at
		// level 20 and b at level 10, b - a is -10, so a sorts first.
		if (DataHelper.HasAllianceCityRecipe(a.Id) != DataHelper.HasAllianceCityRecipe(b.Id))
		{
			return DataHelper.HasAllianceCityRecipe(b.Id) ? -1 : 1;
		}

		int heroLevelComparisonResult = b.Armor.MinHeroLevel - a.Armor.MinHeroLevel;
		return heroLevelComparisonResult != 0 ? heroLevelComparisonResult : string.Compare(a.Armor.Name, b.Armor.Name, System.StringComparison.InvariantCulture);
	}

	protected virtual void AddRecipes(List<AllianceCityRecipe> recipes)
	{
		for (int i = 0; i < recipes.Count; ++i)
		{
			Scroll.AddChild(CreateRecipeControl(recipes[i]), -1);                
		}
		// Kept for RecipeUpdated, which uses it to decide whether the empty block shows.
		recipesCount = recipes.Count;
	}

	protected virtual DynamicControl CreateRecipeControl(AllianceCityRecipe recipe)
	{
		return new RecipeContainer(recipe, _hint, _boostsHint, _estimateRecipeItemSize);
	}

	/// <summary>
	/// Обработчик события изменения видимости элемента
	/// </summary>
	/// <param name="control">Контрол</param>
	/// <param name="isVisible">Значение свойства видимости у Scroll</param>
	private static void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
	{
		// Only RecipeContainer children react, and any other scroll child is ignored.
		var recipeContainer = control as RecipeContainer;
		if (recipeContainer != null)
		{
			recipeContainer.SetContentVisibility(isVisible);
		}
	}

	private string ScrollPositionKey
	{
		// Includes the protection type so that each type's list keeps its own saved position.
		get { return "AllianceCityRecipeItems:" + ProtectionType; }
	}

	private class RecipeContainer : DynamicControl
	{
		private readonly HintControl _hint;
		private readonly AllianceCityRecipe _recipe;
		private readonly CraftHintControlOnlyNames _boostsHint;
		private Point _estimateSize;
		/// <summary>
		/// Stays false until the container first becomes visible, after which visibility changes
		/// only toggle the created children.
		/// </summary>
		private bool _isContentCreated;

		public RecipeContainer(AllianceCityRecipe recipe, HintControl hint, CraftHintControlOnlyNames boostsHint, Point estimateSize)
			: base("BuildingsPanel/AllianceCity/Forge/AllianceCityRecipeBack")
		{
			_hint = hint;
			_recipe = recipe;
			_boostsHint = boostsHint;
			_estimateSize = estimateSize;
		}

		public override Point PreferableSize { get { return _estimateSize; } }

		public void SetContentVisibility(bool isVisible)
		{
			if (_isContentCreated)
			{
				// Later visibility changes activate or deactivate the existing child objects
				// instead of rebuilding them.
				for (int i = 0, count = ChildCount; i < count; ++i)
				{
					DynamicControl child = GetChild(i);
					if (child.IsCreated)
					{
						child.Instance.SetActive(isVisible);
					}
				}
			}
			else if (isVisible)
			{
				_isContentCreated = true;

				// The item, a spacer and the boosts control are created once, with the shared hint
				// controls passed in.
				AddChild(IoCSetup.Resolve<AllianceCityRecipeItem>(_recipe, _hint));
				AddChild(new VBorderSpacingControl(8));
				AddChild(IoCSetup.Resolve<AllianceCityRecipeBoosts>(_recipe.Armor, _boostsHint));

				Update();
				// Any pending wait under the same key is stopped before a new one is scheduled, so
				// the parent's Update runs one frame later for the latest request.
				Helper.StopWait("RecipeContainerUpdate");
				Helper.Wait1Frame(Parent.Update, "RecipeContainerUpdate");
				// Once the content exists, the container reports its real size instead of the
				// estimate.
				_estimateSize = base.PreferableSize;
			}
		}
	}
}
