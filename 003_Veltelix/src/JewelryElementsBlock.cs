/*
 * Builds and maintains the scrolling grid of owned stones, with one tile per stone and class,
 * grouped into rows of a fixed capacity. The stone list comes from the StoneProvider that
 * CreateControls reads from Data. ResetStones rebuilds everything. The provider's change
 * notification runs UpdateStone, which reuses existing tiles in order, adds or drops tiles at the
 * end and keeps the rows filled. Tiles start as empty placeholders and build their inner control
 * only when their row becomes visible or when they are highlighted. Tile clicks are relayed
 * through OnStoneClickEvent, and a cancelled craft makes the next update restore the last
 * highlight.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class JewelryElementsBlock : DynamicControl
{
    private Scroll _scroll;
    private DynamicControl _warning;

    private DynamicControl _topControl;
    private DynamicControl _bottomControl;
    private SpacingControl _container;
    /// <summary>
    /// Tiles in display order across all rows; UpdateStone matches this list index by index against
    /// the sorted models.
    /// </summary>
    private List<JewelryElementContent> stoneTiles;
    /// <summary>
    /// Row that new tiles are added to, or null when no open row exists.
    /// </summary>
    private HorizontalLayout currentLine;
    private StoneProvider _stoneProvider;
    /// <summary>
    /// ElementKey of the tile last highlighted by HighlightChosenStone, or null when no tile
    /// matched.
    /// </summary>
    private string _currentStoneKey;
    /// <summary>
    /// Set when a craft is cancelled and consumed by the next UpdateStone.
    /// </summary>
    private bool _highlightLastStone;

    public event Parameter3Handler<DictionaryInfo.Stone, MaterialClassType, int> OnStoneClickEvent;
    
    public JewelryElementsBlock()
        : base("BuildingsPanel/Jewelry/JewelBackgroundControl")
    {
        _layoutType = LayoutType.Vertical;
    }

    public void ResetStones(DictionaryInfo.Stone selectedStone = null, MaterialClassType selectedClassType = MaterialClassType.Undefined)
    {
        RemoveStones();
        // A given stone and class is moved to the first slot; without one, the plain sorted order
        // is used.
        CreateStones(CreateStonesWithFirstChosenElement(selectedStone, selectedClassType));
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        _stoneProvider = Data.Get<StoneProvider>("stoneProvider");
        // Both listeners are removed again in Clean, which relies on _stoneProvider having been
        // set here.
        _stoneProvider.AddChangedListener(UpdateStone);
        _stoneProvider.AddCraftCanceledListener(CancelCraftHandler);
        _container = new SpacingControl(0, 0);
        _topControl = AddTopBorder();
        AddChild(_container);
        _bottomControl = AddBottomBorder();
        ResetStones();
    }

    public override void Clean()
    {
        OnStoneClickEvent = null;
        _stoneProvider.RemoveChangedListener(UpdateStone);
        _stoneProvider.RemoveCraftCanceledListener(CancelCraftHandler);
        if (_scroll != null)
        {
            _scroll.ItemVisibleChanged -= ScrollOnItemVisibleChanged;
        }
        base.Clean();
    }

    public void HighlightChosenStone(DictionaryInfo.Stone stone, MaterialClassType classType)
    {
        // The key is cleared first so it stays null if no tile matches; the scroll must exist,
        // which is the case only when stones were present at the last rebuild.
        _currentStoneKey = null;
        foreach (HorizontalLayout line in _scroll.GetChilds<HorizontalLayout>())
        {
            foreach (JewelryElementContent tile in line.GetChilds<JewelryElementContent>())
            {
                if (tile.Stone == stone && tile.ClassType == classType)
                {
                    // The matching tile is built even if its row is off screen, so the highlight
                    // has a control to show on.
                    tile.Create();
                    tile.Highlight(true);
                    _currentStoneKey = tile.ElementKey;
                }
                else
                    tile.Highlight(false);
            }
        }
    }

    private void CancelCraftHandler()
    {
        _highlightLastStone = true;
    }

    private void UpdateStone()
    {
        List<JewelryElementModel> stones = CreateStonesWithFirstChosenElement();
        // With no scroll yet, or no stones left, the method falls back to a full rebuild, which
        // also swaps in the empty-stones warning.
        if (_scroll == null || stones.Count == 0)
        {
            ResetStones();
            return;
        }
        int lineCapacity = GetLineCapacity();

        // The order must match the one used when the tiles were built, so that existing tiles can
        // be matched by index.
        stones.Sort(MaterialsCompare);

        int index = 0;
        if (currentLine == null)
        {
            currentLine = CreateLine();
            _scroll.AddChild(currentLine);
        }
        foreach (JewelryElementModel mPair in stones)
        {
            // An existing tile at this index is reused: the same stone and class needs only a new
            // count, otherwise the tile is repointed to the new stone. Every reused tile loses its
            // highlight.
            if (stoneTiles.Count > index)
            {
                if (stoneTiles[index].Stone == mPair.Stone && stoneTiles[index].ClassType == mPair.Class)
                {
                    stoneTiles[index].SetCount(mPair.Count);
                }
                else
                {
                    stoneTiles[index].UpdateTile(mPair.Class, mPair.Stone, mPair.Stone.Name, mPair.Count);
                }
                stoneTiles[index].Highlight(false);
            }
            else
            {
                // New tiles go to the last row, and a new row is opened when that row already
                // holds lineCapacity tiles (4 by default).
                if (currentLine.GetChildsCount<JewelryElementContent>() == lineCapacity)
                {
                    currentLine.Update();
                    currentLine = CreateLine();
                    _scroll.AddChild(currentLine);
                }

                CreateStoneTile(mPair);
            }

            ++index;
        }

        // Restores the highlight only on the tile whose key equals the one recorded by
        // HighlightChosenStone.
        if (_highlightLastStone)
        {
            foreach (JewelryElementContent stoneTile in stoneTiles)
            {
                if (_currentStoneKey != null && _currentStoneKey == stoneTile.ElementKey)
                {
                    stoneTile.Highlight(true);
                }
            }
            _highlightLastStone = false;
        }

        // Extra tiles are dropped from the end along with one spacing each, moving back a line
        // whenever the current one has no tiles left.
        if (stoneTiles.Count > stones.Count)
        {
            int tilesCount = stoneTiles.Count - stones.Count;
            for (int i = 0; i < tilesCount; i++)
            {
                if (currentLine.GetChildsCount<JewelryElementContent>() == 0)
                {
                    currentLine.Clean();
                    currentLine = _scroll.GetChild(_scroll.ChildCount - 1) as HorizontalLayout;
                }
                // For example, 9 tiles against 7 models drop the last two tiles, each together
                // with the spacing placed before it.
                stoneTiles[stoneTiles.Count - 1].Clean();
                stoneTiles.RemoveAt(stoneTiles.Count - 1);
                RemoveLastSpacing(currentLine);
            }
        }
        if (currentLine != null)
        {
            // A row left with only its leading spacing is cleaned, and the scroll's last child
            // becomes the current row while any rows remain.
            if (currentLine.GetChildsCount<JewelryElementContent>() == 0)
            {
                currentLine.Clean();
                currentLine = _scroll.GetChildsCount<HorizontalLayout>() > 0 ? _scroll.GetChild(_scroll.ChildCount - 1) as HorizontalLayout : null;
            }
            else
            {
                currentLine.Update();
            }
        }
        _scroll.Update();
        // The container is stretched to this block's preferred height after the scroll has
        // settled.
        _container.PreferableSize.Y = PreferableSize.Y;
        _container.Update();
    }

    private void CreateStoneTile(JewelryElementModel mPair)
    {
        JewelryElementContent stoneItem = IoCSetup.Resolve<JewelryElementContent>(mPair.Class, mPair.Stone, mPair.Stone.Name, mPair.Count);
        stoneTiles.Add(stoneItem);
        // Each tile gets a spacing before it, so a row reads as the first spacing followed by
        // spacing-and-tile pairs.
        stoneItem.OnClickEvent += TileClickHandler;
        CreateHorizontalSpacing(currentLine);
        currentLine.AddChild(stoneItem);
    }

    protected virtual int GetLineCapacity()
    {
        // Tiles per row; both the initial build and UpdateStone read it, so subclasses can change
        // it in one place.
        return 4;
    }

    protected virtual void CreateHorizontalSpacing(HorizontalLayout layout)
    {
        // A gap 15 wide and 225 high is placed before each tile.
        layout.AddChild(new SpacingControl(15, 225));
    }

    protected virtual void RemoveLastSpacing(HorizontalLayout layout)
    {
        // Removes whatever child is last in the row; callers use it right after dropping a tile,
        // when the spacing before that tile is the last child.
        layout.GetChild(layout.ChildCount - 1).Clean();
    }

    protected virtual SpacingControl CreateFirstSpacing()
    {
        return new SpacingControl(40, 10);
    }

    protected virtual DynamicControl AddTopBorder()
    {
        return AddChild(new VBorderSpacingControl(25));
    }

    protected virtual DynamicControl AddBottomBorder()
    {
        return AddChild(new VBorderSpacingControl(15));
    }

    private List<JewelryElementModel> CreateStonesWithFirstChosenElement(DictionaryInfo.Stone selectedStone = null, MaterialClassType selectedClassType = MaterialClassType.Undefined)
    {
        List<JewelryElementModel> stonesAsList = new List<JewelryElementModel>();
        JewelryElementModel firstChosenElement = null;
        foreach (Data.StoneData sd in _stoneProvider.GetStonesData())
        {
            foreach (KeyValuePair<MaterialClassType, int> classData in sd.Classes)
            {
                // Compares stone references; the matching entry is kept out of the list and placed
                // first. If several entries match, the last one is kept and the earlier ones are
                // dropped.
                if (sd.Stone == selectedStone && classData.Key == selectedClassType)
                {
                    firstChosenElement = new JewelryElementModel(sd.Stone, classData.Key, classData.Value);
                }
                else
                {
                    stonesAsList.Add(new JewelryElementModel(sd.Stone, classData.Key, classData.Value));
                }
            }
        }
        stonesAsList.Sort(MaterialsCompare);
        if (firstChosenElement == null)
            return stonesAsList;

        List<JewelryElementModel> tmp = new List<JewelryElementModel>();
        tmp.Add(firstChosenElement);
        tmp.AddRange(stonesAsList);

        return tmp;
    }

    /// <summary>
    /// Orders non-Legendary before Legendary, then higher count first, then lower stone Type, then
    /// lower class value. For example, two non-Legendary entries with counts 5 and 2 return 2 - 5 =
    /// -3, so the entry with 5 comes first.
    /// </summary>
    protected int MaterialsCompare(JewelryElementModel it1, JewelryElementModel it2)
    {
        if (it1.Class == MaterialClassType.Legendary && it2.Class != MaterialClassType.Legendary)
            return 1;
        if (it1.Class != MaterialClassType.Legendary && it2.Class == MaterialClassType.Legendary)
            return -1;
        if (it2.Count - it1.Count != 0)
            return it2.Count - it1.Count;
        if (it1.Stone.Type - it2.Stone.Type != 0 )
            return it1.Stone.Type - it2.Stone.Type;
        return it1.Class - it2.Class;
    }

    private void CreateStones(List<JewelryElementModel> inputStones)
    {
        int itemsPerLine = GetLineCapacity();
        int horCount = 0;

        var stonesAsList = inputStones;

        stoneTiles = new List<JewelryElementContent>();

        // An empty list shows a warning instead of a scroll: a JewelProvider gets
        // NoStonesWarningWithButton, and any other provider gets NoStonesWarningWithDescription.
        if (stonesAsList.Count == 0)
        {
            // An existing warning is reused rather than created again.
            if (_warning == null)
            {
                _warning = _stoneProvider is JewelProvider ? IoCSetup.Resolve<NoStonesWarningWithButton>(_stoneProvider.TextProvider) : IoCSetup.Resolve<NoStonesWarningWithDescription>(_stoneProvider.TextProvider);
            }
            _container.AddChild(_warning);
            _warning.PreferableSize.Y = PreferableSize.Y;
        }
        else
        {
            _scroll = new Scroll();
            _scroll.DisableInvisibleItems = true;
            // Visibility changes are reported to ScrollOnItemVisibleChanged, which builds or drops
            // the tiles' inner controls.
            _scroll.ItemVisibleChanged += ScrollOnItemVisibleChanged;
            _container.AddChild(_scroll);
            _scroll.AddChild(new VBorderSpacingControl(10));
            currentLine = CreateLine();
            _scroll.AddChild(currentLine);
            foreach (JewelryElementModel mPair in stonesAsList)
            {
                CreateStoneTile(mPair);
                horCount++;
                // A row is closed after itemsPerLine tiles and a new one is opened; for example, 8
                // stones with 4 per row leave horCount at 0 and an empty third row.
                if (horCount >= itemsPerLine)
                {
                    currentLine = CreateLine();
                    _scroll.AddChild(currentLine);
                    horCount = 0;
                }
            }
            _scroll.Update();
            _container.PreferableSize.Y = PreferableSize.Y;
        }

        // That trailing empty row is cleaned and currentLine is set to null, so UpdateStone opens
        // a fresh row when it needs one.
        if (horCount == 0 && currentLine != null)
        {
            currentLine.Clean();
            currentLine = null;
        }

        _container.Update();
    }

    private void ScrollOnItemVisibleChanged(DynamicControl target, bool isVisible)
    {
        // Only rows are handled; other scroll children, such as the border spacing, are ignored.
        if (target is HorizontalLayout)
        {
            var tiles = target.GetChilds<JewelryElementContent>();
            for (int i = 0; i < tiles.Count; i++)
            {
                if (isVisible)
                    tiles[i].Create();
                else
                    tiles[i].Remove();
            }
        }
    }

    private void TileClickHandler(DictionaryInfo.Stone stone, MaterialClassType classtype, int count)
    {
        // The null check lets tiles be clicked while no one is subscribed.
        if (OnStoneClickEvent != null) OnStoneClickEvent(stone, classtype, count);
    }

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
            // Rows and tiles under the scroll are cleaned before the scroll itself, and
            // currentLine is dropped because its row is gone.
            _scroll.CleanChilds();
            _scroll.Clean();
            _scroll = null;
            currentLine = null;
        }
        // Clears anything else still left in the container.
        _container.CleanChilds();
    }

    protected virtual HorizontalLayout CreateLine()
    {
        var line = new HorizontalLayout(HorizontalAnchor.Left, "LayoutControl");
        // Every row starts with a leading spacing, so a row whose only child is that spacing holds
        // no tiles.
        line.AddChild(CreateFirstSpacing());
        return line;
    }
}
