/*
 * Lists the stones from the panel's "stoneProvider" in a scroll of JewelStashElement items, or
 * shows a warning when there are no stones or when the rune filter leaves none. A RuneStashFilter
 * is added only for a RuneProvider. CreateJewels rebuilds the items when the content becomes
 * visible or the provider changes; on a filter change it only re-hides and reorders existing
 * items. A tapped class opens the mass-combine dialog, or the information dialog for Legendary.
 * That dialog's callback then crafts at the next class through the provider, paid by resources, by
 * money or for free.
 */
using System.Collections.Generic;
using System.Linq;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class JewelryStashContent : VerticalDynamicContent
{
  private Scroll _scroll;
  protected DynamicControl _scrollGroup;
  private DynamicControl _warning;
  protected StoneProvider _stoneProvider;
  private RuneStashFilter _runeFilter;

  public JewelryStashContent()
    : base("EmptyControlWithBackground", 768)
  {
    _layoutType = LayoutType.Vertical;
  }

  public override void Clean()
  {
    base.Clean();
    if (_stoneProvider != null)
    {
      _stoneProvider.RemoveChangedListener(UpdateStone);
    }

    if (_scroll != null)
    {
      _scroll.ItemVisibleChanged -= ScrollOnItemVisibleChanged;
      _scroll.Clean();
      _scroll = null;
    }

    if (_runeFilter != null)
    {
      _runeFilter.Changed -= RuneFilterChangedHandler;
    }
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    // The provider is fetched before CreateRuneFilter, which decides from its type whether a
    // filter is added.
    _stoneProvider = Data.Get<StoneProvider>("stoneProvider");

    AddTopBorder();

    CreateRuneFilter();

    _stoneProvider.AddChangedListener(UpdateStone);
    // While invisible nothing is built now; VisibleChanged builds the list once the content is
    // shown.
    if (Visible)
    {
      ResetStone();
    }
  }

  protected virtual void AddTopBorder()
  {
  }

  protected virtual void CreateRuneFilter()
  {
    if (!(_stoneProvider is RuneProvider))
    {
      return;
    }

    _runeFilter = AddChild<RuneStashFilter>();
    _runeFilter.Changed += RuneFilterChangedHandler;
  }

  private void RuneFilterChangedHandler()
  {
    // A filter change passes false: existing items are kept, then hidden, reordered and scrolled
    // back to the start.
    ResetStone(false);
  }

  protected override void VisibleChanged()
  {
    base.VisibleChanged();
    if (Visible)
    {
      ResetStone();
    }
  }

  protected void ResetStone(bool stonesChanged = true)
  {
    CreateJewels(stonesChanged);
  }

  private void CreateJewels(bool stonesChanged)
  {
    var stones = _stoneProvider.GetStonesData();
    var haveNoStones = stones.Count == 0;
    // filteredStones stays null when there are no stones or no filter, and the filtering step
    // below is then skipped.
    var filteredStones = haveNoStones || _runeFilter == null ? null : _runeFilter.ApplyFilter(stones);

    if (_runeFilter != null)
      _runeFilter.Visible = !haveNoStones;

    // Both warning branches clean the previous warning before adding a new one, and they hide the
    // scroll group, which keeps its items for later.
    if (haveNoStones)
    {
      if (_warning != null)
      {
        _warning.Clean();
      }

      _warning = CreateWarningControl();
      AddChild(_warning);

      if (_scrollGroup != null)
      {
        _scrollGroup.Visible = false;
      }
    }
    else if (filteredStones != null && filteredStones.Count == 0)
    {
      if (_warning != null)
      {
        _warning.Clean();
      }

      _warning = IoCSetup.Resolve<NoStonesWithFilterWarning>();
      AddChild(_warning);

      if (_scrollGroup != null)
      {
        _scrollGroup.Visible = false;
      }
    }
    else
    {
      if (_warning != null)
      {
        _warning.Clean();
      }

      _warning = null;

      // The scroll and its group are built once, with spacers around the scroll; later calls only
      // show the group again.
      if (_scroll == null)
      {
        _scroll = new Scroll { DisableInvisibleItems = true };
        _scroll.ItemVisibleChanged += ScrollOnItemVisibleChanged;

        _scrollGroup = new VerticalDynamicContent("EmptyControl", 768);

        CreateSpacingBeforeScroll();

        _scrollGroup.AddChild(_scroll);
        CreateSpacingAfterScroll();

        AddChild(_scrollGroup);
      }
      else
      {
        _scrollGroup.Visible = true;
      }

      // On a stone change every item is rebuilt from all stones, not only the filtered ones; the
      // filter step then hides the rest.
      if (stonesChanged)
      {
        _scroll.CleanChilds();
        foreach (Data.StoneData stone in stones)
        {
          var control = IoCSetup.Resolve<JewelStashElement>(stone);
          control.Clicked += ClickedHandler;
          _scroll.AddChild(control);
        }
      }

      if (filteredStones != null)
      {
        for (var i = 0; i < _scroll.ChildCount; i++)
        {
          var element = _scroll.GetChild(i) as JewelStashElement;
          if (element == null)
            continue;
          // An item stays visible only if its StoneData is in the filtered list.
          element.Visible = filteredStones.Contains(element.StoneData);
        }
        // Walking backward and moving each found item to position 0 leaves the filtered stones at
        // the top in list order. For [A, B, C], C moves first, then B, then A, giving A, B, C. A
        // stone with no item gets a new one appended instead.
        for (var i = filteredStones.Count - 1; i >= 0; i--)
        {

          var element = GetElementByStoneData(filteredStones[i]);
          if (element == null)
          {
            element = new JewelStashElement(filteredStones[i]);
            element.Clicked += ClickedHandler;
            _scroll.AddChild(element);
          }
          else
          {
            _scroll.SetChildPosition(element, 0);
          }
        }
      }

      // Only filter changes scroll back to the start; a provider update keeps the current
      // position.
      if (! stonesChanged)
      {
        _scroll.ResetPosition();
      }
    }

    Update();
  }

  /// <summary>
  /// Returns the first JewelStashElement whose StoneData matches by the != operator, or null if
  /// none does.
  /// </summary>
  private JewelStashElement GetElementByStoneData(Data.StoneData stone)
  {
    for (var i = 0; i < _scroll.ChildCount; i++)
    {
      var element = _scroll.GetChild(i) as JewelStashElement;
      if (element == null)
        continue;

      if (element.StoneData != stone)
        continue;

      return element;
    }

    return null;
  }

  protected virtual NoStonesWarning CreateWarningControl()
  {
    NoStonesWarning warning;
    if (_stoneProvider is JewelProvider)
    {
      warning = IoCSetup.Resolve<NoStonesWarningWithButton>(_stoneProvider.TextProvider);
    }
    else
    {
      warning = IoCSetup.Resolve<NoStonesWarningWithDescription>(_stoneProvider.TextProvider);
    }
    return warning;
  }

  protected virtual void CreateSpacingAfterScroll()
  {
    _scrollGroup.AddChild(new SpacingControl(768, 10));
  }

  protected virtual void CreateSpacingBeforeScroll()
  {
    // The gap above the scroll is 20 without a rune filter and 4 with one.
    var topBorderHeight = _runeFilter == null ? 20 : 4;
    _scrollGroup.AddChild(new SpacingControl(768, topBorderHeight));
  }

  private void UpdateStone()
  {
    if (!Visible)
    {
      return;
    }

    // The refresh is skipped while the server waits on the provider's insert command. Otherwise
    // the rebuild is deferred one frame under the "resetStone" key.
    if (Server.BasePlugin.WaitingCommand == _stoneProvider.InsertCommand)
    {
      return;
    }

    Helper.Wait1Frame(delegate { ResetStone(); }, "resetStone");
  }

  protected virtual void ClickedHandler(Data.StoneData stoneData, MaterialClassType classType, int count)
  {
    OpenMassCombineDialog(stoneData, classType, count);
  }

  protected void OpenInformationDialog(Data.StoneData stoneData, MaterialClassType classType, int count)
  {
    var data = new PanelData();
    data.Set("state", JewelryInformationDialog.JewelryInformationState.Combination);
    data.Set("class", classType);
    data.Set("count", count);
    data.Set("stone", stoneData.Stone);
    PanelManager.Instance.OpenPanel(typeof(JewelryInformationDialog), data);
  }

  protected void OpenMassCombineDialog(Data.StoneData stoneData, MaterialClassType classType, int count)
  {
    SoundManager.Instance.PlaySoundByName("click_base");

    // Legendary, the last class in the container's order, opens the information dialog in its
    // Combination state instead of the mass-combine dialog.
    if (classType == MaterialClassType.Legendary)
    {
      OpenInformationDialog(stoneData, classType, count);
      return;
    }

    var data = new PanelData();
    data.Set("stone", stoneData.Stone);
    data.Set("classType", classType);
    data.Set("count", count);
    // The dialog reports the chosen payment through this callback, and MassiveCombineHandler then
    // picks the craft method.
    data.Set("callback", new ParameterHandler<CombinationStoneData>(MassiveCombineHandler));
    PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<MassStoneCombinationDialog>(), data);
  }

  private void MassiveCombineHandler(CombinationStoneData args)
  {
    switch (args.Type)
    {
      case ObtainType.Resources:
        CombineByResource(args.Stone, args.ClassType, args.Count);
        break;
      case ObtainType.Money:
        CombineByMoney(args.Stone, args.ClassType, args.Count);
        break;
      case ObtainType.Free:
        CombineByFree(args.Stone, args.ClassType, args.Count);
        break;
    }
  }

  private void CombineByResource(DictionaryInfo.Stone stone, MaterialClassType classType, int count)
  {
    var tax = DataHelper.GetResourceCount(ResourceType.Tax, 0); 
    // classType + 1 is the next class up. For example, a next-level resource price of 50 and a
    // count of 3 give taxSum 150. With only 100 tax owned, the buy panel opens for the next
    // level's obtains and the count, and nothing is crafted.
    var taxSum = stone.Levels[classType+1].ResourcePrice.Value * count;

    if (taxSum > tax)
    {
      PanelManager.OpenResourceBuyPanel(CoreBase.Game.User.CurrentCityId, stone.GetObtainsByLevel(classType + 1), count);
      return;
    }

    _stoneProvider.CraftStone(stone.Type, ObtainType.Resources, classType + 1,count);
    // After crafting, if the active panel is a BuildingPanel, it switches to the provider's
    // combine tab and, once switched, selects the same stone, class and count there.
    var panel = PanelManager.Instance.ActivePanel as BuildingPanel;
    if (panel == null)
    {
      return;
    }
    panel.SetTab(_stoneProvider.CombineTabIndex, delegate
    {
      var currentTab = panel.GetTabByIndex(_stoneProvider.CombineTabIndex) as JewelryCombintionContent;
      if (currentTab != null)
      {
        currentTab.SelectStone(stone, classType, count);
      }
    });
  }

  private void CombineByMoney(DictionaryInfo.Stone stone, MaterialClassType classType, int count)
  {
    var money = CoreBase.Game.User.Money;
    // The same check runs against the user's money: next-level money price times count. If that
    // exceeds the balance, only the not-enough-money dialog opens.
    var moneyCount = stone.Levels[classType + 1].MoneyPrice.Value * count;

    if (moneyCount > money)
    {
      PanelManager.OpenNotEnoughtMoneyDialog();
      return;
    }

    _stoneProvider.CraftStone(stone.Type, ObtainType.Money, classType + 1, count);
  }

  private void CombineByFree(DictionaryInfo.Stone stone, MaterialClassType classType, int count)
  {
    _stoneProvider.CraftStone(stone.Type, ObtainType.Free, classType + 1, count);
  }

  /// <summary>
  /// Builds an item's tile when it comes into view and frees it when it leaves, so only visible
  /// items hold tiles; PreferableSize sizes the rest.
  /// </summary>
  private void ScrollOnItemVisibleChanged(DynamicControl target, bool isVisible)
  {
    var element = target as JewelStashElement;
    if (element != null)
    {
      if (isVisible)
      {
        element.Create();
      }
      else
      {
        element.Remove();
      }
    }
  }
}
