/*
 * Shows the user's rune fragments as a scrolling grid of clickable tiles, laid out in rows of a
 * fixed capacity and sorted by count (highest first) and then by type. ResetFragments tears the
 * grid down and rebuilds it, optionally putting a chosen fragment first. UpdateFragments runs on
 * the CraftManager RuneFragmentChanged event and changes the existing grid in place: it reuses
 * tiles by position, appends new tiles to the last row and trims surplus tiles from the tail. Both
 * paths share _scroll, fragmentTiles and currentLine, so these three must stay consistent with
 * what the scroll actually holds. Tile clicks are passed on through OnFragmentClickEvent.
 */
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using Braredex.Vikings.Server.API.Dictionary;

public class FragmentElementsBlock : DynamicControl
{
	/// <summary>
	/// Raised with the fragment and count of whichever tile was clicked; Clean drops every
	/// subscriber.
	/// </summary>
	public event Parameter2Handler<DictionaryInfo.RuneFragment, int> OnFragmentClickEvent;
	
	private Scroll _scroll;
	private DynamicControl _warning = null;
	private DynamicControl _topControl;
	private DynamicControl _bottomControl;
	private SpacingControl _container;
	/// <summary>
	/// Flat list of all tiles in display order across rows. Entry i matches model i of the sorted
	/// list, and UpdateFragments relies on this when it reuses tiles by index.
	/// </summary>
	private List<FragmentElementContent> fragmentTiles;
	/// <summary>
	/// Row that receives the next appended tile; null when the last row was full and its empty
	/// successor was discarded.
	/// </summary>
	private HorizontalLayout currentLine;

	public FragmentElementsBlock() : base("BuildingsPanel/RuneShop/ElementsControl")
	{
		_layoutType = LayoutType.Vertical;
	}

	/// <summary>
	/// Full rebuild: old warning and scroll are discarded first, then the grid is recreated with
	/// selectedStone, when given, in the first slot.
	/// </summary>
	public void ResetFragments(DictionaryInfo.RuneFragment selectedStone = null)
	{
		RemoveStones();
		CreateStones(CreateStonesWithFirstChosenElement(selectedStone));
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		// Unsubscribed again in Clean.
		CoreBase.Game.CraftManager.RuneFragmentChanged += UpdateFragments;
		_container = new SpacingControl(0, 0);
		// Children go top border, container, bottom border; ResetFragments only fills the
		// container, so this order fixes where the grid sits.
		_topControl = AddTopBorder();
		AddChild(_container);
		_bottomControl = AddBottomBorder();
		ResetFragments();
	}

	public override void Clean()
	{
		OnFragmentClickEvent = null;
		CoreBase.Game.CraftManager.RuneFragmentChanged -= UpdateFragments;
		if (_scroll != null)
			_scroll.ItemVisibleChanged -= ScrollOnItemVisibleChanged;
		base.Clean();
	}

	public void HighlightChosenFragment(DictionaryInfo.RuneFragment fragment)
	{
		// Needs _scroll, which exists only when the last rebuild had at least one fragment.
		foreach (var hLayout in _scroll.GetChilds<HorizontalLayout>())
		{
			foreach (var elementContent in hLayout.GetChilds<FragmentElementContent>())
			{
				// Reference comparison, so only the same fragment object is highlighted.
				if (elementContent.Fragment == fragment)
				{
					elementContent.Highlight(true);
					continue;
				}
				elementContent.Highlight(false);
			}
		}
	}

	private void UpdateFragments(List<int> changedFragments)
	{
		// With no grid yet, or no fragments left, a full rebuild switches between the grid and the
		// empty warning.
		if (_scroll == null)
		{
			ResetFragments();
			return;
		}

		if (CoreBase.Game.User.RuneFragments.Count < 1)
		{
			ResetFragments();
			return;
		}

		var newFragments = CreateStonesWithFirstChosenElement();

		var lineCapacity = GetLineCapacity();
		
		newFragments.Sort(FragmentsCompare);

		int freshComparator = 0;

		// CreateStones leaves currentLine null when the last row was exactly full, so a fresh row
		// is opened for appended tiles.
		if (currentLine == null)
		{
			currentLine = CreateLine();
			_scroll.AddChild(currentLine);
		}
		
		
		foreach (var fragment in newFragments)
		{
			// Example: 6 old tiles and 7 models, so the first 6 tiles are reused in place and only
			// the 7th is created.
			if (fragmentTiles.Count > freshComparator)
			{
				if (fragmentTiles[freshComparator].Fragment == fragment.Fragment)
				{
					// maybe performance superfluous. but may cause "animation lost" bugs.
					fragmentTiles[freshComparator].SetCount(fragment.Count);
				}
				else
				{
					fragmentTiles[freshComparator].UpdateTile(fragment.Fragment, fragment.Count);
				}
				fragmentTiles[freshComparator].Highlight(false);
			}
			else
			{
				// With capacity 4, a row already holding 4 tiles is laid out and closed, and the
				// tile goes into a new row.
				if (currentLine.GetChildsCount<FragmentElementContent>() == lineCapacity)
				{
					currentLine.Update();
					currentLine = CreateLine();
					_scroll.AddChild(currentLine);
				}
				CreateStoneTile(fragment);
			}
			
			freshComparator ++;
		}
		

		
		// Surplus tiles are removed from the tail. Each removal also drops one spacing from
		// the line holding the tile, and a line left without tiles is cleaned on the way.
		if (fragmentTiles.Count > newFragments.Count)
		{
			// Example: 9 old tiles and 6 models give an overflow of 3 tiles removed from the end.
			var overflow = fragmentTiles.Count - newFragments.Count;
			for (int i = 0; i < overflow; i++)
			{
				if (currentLine.GetChildsCount<FragmentElementContent>() == 0)
				{
					currentLine.Clean();
					currentLine = _scroll.GetChild(_scroll.ChildCount - 1) as HorizontalLayout;
				}
				fragmentTiles[fragmentTiles.Count - 1].Clean();
				fragmentTiles.RemoveAt(fragmentTiles.Count - 1);
				RemoveLastSpacing(currentLine);
			}

		}

		// A last row left without tiles is cleaned and the previous row becomes current, or null
		// when no rows remain.
		if (currentLine != null)
		{
			if (currentLine.GetChildsCount<FragmentElementContent>() == 0)
			{
				currentLine.Clean();
				currentLine = _scroll.GetChildsCount<HorizontalLayout>() > 0
					? _scroll.GetChild(_scroll.ChildCount - 1) as HorizontalLayout
					: null;
			}
			else
			{
				currentLine.Update();
			}
		}
		
		
		
		_scroll.Update();
		// The container is given the block's own height before relayout.
		_container.PreferableSize.Y = PreferableSize.Y;
		_container.Update();
	}

	/// <summary>
	/// Each tile is preceded by a horizontal spacing, and it is added to fragmentTiles in the same
	/// order it is placed on screen.
	/// </summary>
	private void CreateStoneTile(FragmentElementModel mPair)
	{
		var tile = IoCSetup.Resolve<FragmentElementContent>(mPair.Fragment, mPair.Count);
		fragmentTiles.Add(tile);
		tile.OnClickEvent += TileClickHandler;
		CreateHorizontalSpacing(currentLine);
		currentLine.AddChild(tile);
	}
	
	/// <summary>
	/// Tiles per row. Both CreateStones and UpdateFragments read it, so an override changes both.
	/// </summary>
	protected virtual int GetLineCapacity()
	{
		return 4;
	}

	protected virtual void CreateHorizontalSpacing(HorizontalLayout layout)
	{
		layout.AddChild(new SpacingControl(15, 225));
	}

	/// <summary>
	/// Removes only the last child of the row, whatever it is.
	/// </summary>
	protected virtual void RemoveLastSpacing(HorizontalLayout layout)
	{
		if (layout.ChildCount > 0)
		{
			layout.GetChild(layout.ChildCount - 1).Clean();
		}
	}

	protected virtual void CreateFirstSpacing(DynamicControl layout)
	{
		layout.AddChild(new SpacingControl(40, 10));
	}

	protected virtual DynamicControl AddTopBorder()
	{
		return null;
	}

	protected virtual DynamicControl AddBottomBorder()
	{
		return AddChild(new VBorderSpacingControl(15));
	}
	
	/// <summary>
	/// Builds models from the user's RuneFragments. A fragment equal to selectedFragment is kept
	/// out of the sort and put at index 0. Example: A(5) selected, B(9), C(9) give [A, B, C], with
	/// B and C ordered by type.
	/// </summary>
	private List<FragmentElementModel> CreateStonesWithFirstChosenElement(DictionaryInfo.RuneFragment selectedFragment = null)
	{
		List<FragmentElementModel> ret = new List<FragmentElementModel>();
		FragmentElementModel fmodel = null;
		
		foreach (var value in CoreBase.Game.User.RuneFragments.Values)
		{
			if (value.Fragment == selectedFragment)
			{
				fmodel = new FragmentElementModel(value.Fragment, value.Count);
			}
			else
			{
				ret.Add(new FragmentElementModel(value.Fragment, value.Count));
			}
		}
		
		ret.Sort(FragmentsCompare);

		if (fmodel == null)
		{
			return ret;
		}

		List<FragmentElementModel> result = new List<FragmentElementModel>();
		result.Add(fmodel);
		result.AddRange(ret);
		return result;
	}
	
	/// <summary>
	/// Sorts count descending, then type ascending. Example: counts 3 and 7 give 7 - 3 = 4 &gt; 0,
	/// so the item with 7 goes first.
	/// </summary>
	protected int FragmentsCompare(FragmentElementModel it1, FragmentElementModel it2)
	{
		if (it2.Count - it1.Count != 0)
		{
			return it2.Count - it1.Count;
		}

		if (it1.Fragment.Type - it2.Fragment.Type != 0)
		{
			return it1.Fragment.Type - it2.Fragment.Type;
		}

		return 0;
	}

	private void CreateStones(List<FragmentElementModel> inputStones)
	{
		var lineCapacity = GetLineCapacity();
		var sCounter = 0;


		var elements = inputStones;


		// A new list for every rebuild; tiles from the old list were cleaned with the scroll.
		fragmentTiles = new List<FragmentElementContent>();

		// The warning object is created once and reused until RemoveStones cleans it.
		if (elements.Count == 0)
		{
			if (_warning == null)
			{
				_warning = IoCSetup.Resolve<NoStonesWarningWithButton>(
					IoCSetup.Resolve<RuneFragmentTextProvider>()
				);
			}
			_container.AddChild(_warning);
			_warning.PreferableSize.Y = PreferableSize.Y;
		}
		else
		{
			_scroll = new Scroll {DisableInvisibleItems = true};
			// DisableInvisibleItems together with this handler lets tile content exist only for
			// visible rows.
			_scroll.ItemVisibleChanged += ScrollOnItemVisibleChanged;
			_container.AddChild(_scroll);
			AddScrollTopBorder();

			currentLine = CreateLine();
			_scroll.AddChild(currentLine);

			foreach (var e in elements)
			{
				CreateStoneTile(e);

				sCounter++;

				// A new row opens as soon as one fills, so a last row that is exactly full is
				// followed by an empty row.
				if (sCounter >= lineCapacity)
				{
					currentLine = CreateLine();
					_scroll.AddChild(currentLine);
					sCounter = 0;
				}
			}

			_scroll.Update();
			_container.PreferableSize.Y = PreferableSize.Y;
		}
		
		
		// sCounter 0 means the last row is empty. Example: 8 fragments with capacity 4 leave an
		// empty third row, which is cleaned, and currentLine becomes null.
		if (sCounter == 0 && currentLine != null)
		{
			currentLine.Clean();
			currentLine = null;
		}
		
		_container.Update();
	}

	protected virtual void AddScrollTopBorder()
	{
		_scroll.AddChild(new SpacingControl(100, 16));
	}

	/// <summary>
	/// Rows that scroll into view create their tiles' content; rows that leave view remove it.
	/// </summary>
	private void ScrollOnItemVisibleChanged(DynamicControl target, bool isVisible)
	{
		if (target is HorizontalLayout)
		{
			var childs = target.GetChilds<FragmentElementContent>();
			for (var i = 0; i < childs.Count; i++)
			{
				if (isVisible)
				{
					childs[i].Create();
				}
				else
				{
					childs[i].Remove();
				}
			}
		}
	}

	private void TileClickHandler(DictionaryInfo.RuneFragment fragment, int count)
	{
		if (OnFragmentClickEvent != null)
		{
			OnFragmentClickEvent(fragment, count);
		}
	}

	/// <summary>
	/// Removes the warning and the scroll from the container and cleans them, then cleans any other
	/// children of the container.
	/// </summary>
	private void RemoveStones()
	{
		if (_warning != null)
		{
			_container.RemoveChild(_warning);
			_warning.Clean();
			_warning = null;
		}
		if (_scroll != null)
		{
			_container.RemoveChild(_scroll);
			_scroll.CleanChilds();
			_scroll.Clean();
			_scroll = null;
		}
		_container.CleanChilds();
	}

	/// <summary>
	/// Every row starts with a 40x10 spacing, before the first tile's own spacing.
	/// </summary>
	protected virtual HorizontalLayout CreateLine()
	{
		var ret = new HorizontalLayout(HorizontalAnchor.Left, "LayoutControl");
		CreateFirstSpacing(ret);
		return ret;
	}
}

/// <summary>
/// Puts the combination block above the fragment grid and connects a tile click to fragment
/// selection and highlighting.
/// </summary>
public class FragmentCombintionContent : VerticalDynamicContent, ITabProgressContent
{
	public event EmptyHandler ProgressStarted;
	public event EmptyHandler ProgressFinished;

	public FragmentCombinationBlock CombinationBlock;
	public FragmentElementsBlock ElementsBlock;
	protected StoneProvider _stoneProvider;

	public FragmentCombintionContent() : base("EmptyControlWithBackground", 768)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddTopBorder();
		AddChild(CombinationBlock = IoCSetup.Resolve<FragmentCombinationBlock>());
		
		AddChild(ElementsBlock = IoCSetup.Resolve<FragmentElementsBlock>(), -1);
		ElementsBlock.OnFragmentClickEvent += ElementsBlockOnOnFragmentClickEvent;
		CombinationBlock.ReadyToCompineEvent += ReadyToCompineEvent;
		CombinationBlock.NotEnoughtFragmentEvent += NotEnoughtFragmentEvent;
		CombinationBlock.ResultEvent += FragmentResultEvent;
	}

	protected virtual void AddTopBorder()
	{
		AddChild(new SpacingControl(1, 12));
	}

	/// <summary>
	/// Updates the combination block, rebuilds the grid with this fragment first, then highlights
	/// it. The highlight must come after the rebuild, because the rebuild creates new tiles.
	/// </summary>
	public void SelectStone(DictionaryInfo.RuneFragment fragment, MaterialClassType classtype, int count)
	{
		CombinationBlock.UpdateFragment(fragment, count);
		ElementsBlock.ResetFragments(fragment);
		ElementsBlock.HighlightChosenFragment(fragment);
	}

	public override void Clean()
	{
		if (ElementsBlock != null)
		{
			ElementsBlock.OnFragmentClickEvent -= ElementsBlockOnOnFragmentClickEvent;
		}
		if (CombinationBlock != null)
		{
			CombinationBlock.ReadyToCompineEvent -= ReadyToCompineEvent;
			CombinationBlock.NotEnoughtFragmentEvent -= NotEnoughtFragmentEvent;
			CombinationBlock.ResultEvent -= FragmentResultEvent;
		}
		base.Clean();
	}

	/// <summary>
	/// Selects the fragment without a rebuild, so the grid order stays as it is.
	/// </summary>
	private void ElementsBlockOnOnFragmentClickEvent(DictionaryInfo.RuneFragment fragment, int count)
	{		
		CombinationBlock.SelectFragment(fragment, count);
		ElementsBlock.HighlightChosenFragment(fragment);
	}

	private void FragmentResultEvent(DictionaryInfo.Stone stone)
	{
		var data = new PanelData();
		data.Set("stone", stone);
	}

	private void NotEnoughtFragmentEvent(DictionaryInfo.Stone stone)
	{
	}

	private void ReadyToCompineEvent(DictionaryInfo.Stone stone)
	{
		var data = new PanelData();
		data.Set("stone", stone);
	}

	private void StartProgress()
	{
		if (ProgressStarted != null) ProgressStarted();
	}

	private void StopProgress()
	{
		if (ProgressFinished != null) ProgressFinished();
	}

	/// <summary>
	/// True while the stone provider has crafts in its queue; false when no provider is set.
	/// </summary>
	public bool IsProgressActive { get { return _stoneProvider != null && _stoneProvider.GetStonesCraftQueueData().Count > 0; } }
}
