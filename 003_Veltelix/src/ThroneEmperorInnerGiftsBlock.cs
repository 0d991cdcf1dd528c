using System.Collections.Generic;
using EZData;
using UnityEngine;

/// <summary>
/// Grid of a ruler's inner gifts, LINE_CAPACITY per row. With more than one row it uses a prefab
/// that has a toggle and animates its height between collapsed and expanded.
/// </summary>
public class ThroneEmperorInnerGiftsBlock : DynamicControl
{
    /// <summary>
    /// Скорость анимации
    /// </summary>
    private const float TOGGLE_SPEED = 750f;

    /// <summary>
    /// Максимальное количество подарков в строк
    /// </summary>
    private const int LINE_CAPACITY = 6;

    /// <summary>
    /// Коллапсинг активен
    /// </summary>
    private bool _collapsing;

    /// <summary>
    /// Направление анимации
    /// </summary>
    protected bool _forward;

    /// <summary>
    /// Размер при открытии/закрытии
    /// </summary>
    private int _targetSize;

    /// <summary>
    /// Количество строк
    /// </summary>
    private int _rowsCount;

    /// <summary>
    /// Родительский скролл
    /// </summary>
    private ListBox _scroll;

    /// <summary>
    /// Блок в тогглом
    /// </summary>
    private readonly bool _isToggleBlock;

    /// <summary>
    /// Текущая строка
    /// </summary>
    private HorizontalLayout _currentLine;

    /// <summary>
    /// Внутренние подарки
    /// </summary>
    private Dictionary<int, int> _innerItems;

    /// <summary>
    /// Список виджетов
    /// </summary>
    private List<ThroneEmperorInnerGiftElement> _innerGiftElements = new List<ThroneEmperorInnerGiftElement>();

    /// <summary>
    /// Открыт ли блок
    /// </summary>
    private readonly Property<bool> _privateIsExpandedProperty = new Property<bool>();

    /// <summary>
    /// Открыт ли блок
    /// </summary>
    public Property<bool> IsExpandedProperty
    {
        get { return _privateIsExpandedProperty; }
    }

    /// <summary>
    /// Открыт ли блок
    /// </summary>
    public bool IsExpanded
    {
        get { return IsExpandedProperty.GetValue(); }
        set
        {
            IsExpandedProperty.SetValue(value);
            // Устанавливаем текст "Скрыть", если блок открыт, иначе "Показать все"
            ToggleText = value ? Language.Common.Hide : Language.Bank_Dialog.ShowAllItems;
        }
    }

    /// <summary>
    /// Текст кнопки открытия/закрытия.
    /// </summary>
    private readonly Property<string> _privateToggleTextProperty = new Property<string>();

    /// <summary>
    /// Текст кнопки открытия/закрытия.
    /// </summary>
    public Property<string> ToggleTextProperty
    {
        get { return _privateToggleTextProperty; }
    }

    /// <summary>
    /// Текст кнопки открытия/закрытия.
    /// </summary>
    public string ToggleText
    {
        get { return ToggleTextProperty.GetValue(); }
        set { ToggleTextProperty.SetValue(value); }
    }

    /// <summary>
    /// The toggle prefab is chosen only when the items do not fit on one line: 7 items gives two
    /// rows and a toggle, 6 items gives one row and no toggle.
    /// </summary>
    public ThroneEmperorInnerGiftsBlock(Dictionary<int, int> innerItems) : base(innerItems.Count > LINE_CAPACITY ? "WorldThrone/Presents/ThroneEmperorInnerGiftsBlockWithToggle" : "WorldThrone/Presents/ThroneEmperorInnerGiftsBlock")
    {
        _innerItems = innerItems;
        _isToggleBlock = innerItems.Count > LINE_CAPACITY;
    }

    public override Transform ContentTransform
    {
        get
        {
            return Find("Table");
        }
    }

    /// <summary>
    /// Высота строки
    /// </summary>
    protected virtual int LineHeight
    {
        get
        {
            // Vertical gap between rows in pixels. It is used both for the spacing control and in
            // the height calculation, so the two always match.
            return 15;
        }
    }
    public override Point PreferableSize
    {
        get
        {
            // While hidden, the current widget size is reported so that layout does not
            // recalculate height from rows.
            if (Visible == false)
            {
                return new Point(UIWidget.width, UIWidget.height);
            }

            // При открытии таблицы не дергаем размер
            if (_collapsing)
            {
                // During the animation FrameUpdate drives the height, so layout must not override
                // it with the target height.
                return new Point(UIWidget.width, UIWidget.height);
            }

            return new Point(base.PreferableSize.X, BlockHeight());
        }
    }

    /// <summary>
    /// Количество отображаемых строк в зависимости от состояния таблицы
    /// </summary>
    protected int ShowRowsCount()
    {
        // When collapsed only the first row is counted, whatever the total number of rows.
        return IsExpanded ? _rowsCount : 1;
    }

    /// <summary>
    /// Дополнительная высота префаба
    /// </summary>
    protected int PrefabAdditionalHeight()
    {
        // Prefab chrome height. Multi-row blocks use the toggle prefab, which reserves more room
        // for the toggle button.
        return _rowsCount == 1 ? 50 : 100;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Starts collapsed; this also sets the initial toggle button text.
        IsExpanded = false;
        _scroll = ParentScroll;
    }

    /// <summary>
    /// Создание всех подарков
    /// </summary>
    public void FillItems()
    {
        int currentLineCount = 0;

        // The first line is created even for an empty dictionary, because BlockHeight reads the
        // first row's height.
        _currentLine = CreateLine();

        foreach(KeyValuePair<int, int> innerItem in _innerItems)
        {
            // Starts a new row once the current one holds LINE_CAPACITY items. Spacing is added
            // only between rows, never after the last one.
            if(currentLineCount >= LINE_CAPACITY)
            {
                CreateLineSpacing();
                _currentLine = CreateLine();
                currentLineCount = 0;
            }

            // Spacing goes after every tile except the sixth, so a full row has 5 gaps. Images are
            // not auto-loaded here; they load through LoadImage.
            CreateInnerGiftTile(innerItem.Key, innerItem.Value, false, currentLineCount < (LINE_CAPACITY - 1));
            currentLineCount++;
        }

        Update();
    }

    public void LoadImage()
    {
        foreach(ThroneEmperorInnerGiftElement element in _innerGiftElements)
        {
            element.LoadImage();
        }
    }

    /// <summary>
    /// Создание тайла подарка
    /// </summary>
    private void CreateInnerGiftTile(int itemId, int count, bool autoLoadImage, bool withSpacing)
    {
        ThroneEmperorInnerGiftElement element = IoCSetup.Resolve<ThroneEmperorInnerGiftElement>();
        element.AutoLoadImage = autoLoadImage;
        element.SetItem(itemId, count, _isToggleBlock);
        _currentLine.AddChild(element);
        _innerGiftElements.Add(element);

        if(withSpacing)
        {
            CreateHorizontalSpacing(_currentLine);
        }
    }

    /// <summary>
    /// Создание строки элементов
    /// </summary>
    protected virtual HorizontalLayout CreateLine()
    {
        HorizontalLayout hLayout = new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl");
        AddChild(hLayout);
        // Every created line increments _rowsCount, which the height and chrome calculations
        // depend on.
        _rowsCount++;

        return hLayout;
    }

    /// <summary>
    /// Создание горизонтального отступа
    /// </summary>
    protected virtual void CreateHorizontalSpacing(HorizontalLayout layout)
    {
        layout.AddChild(new SpacingControl(6, 100));
    }

    /// <summary>
    /// Создание отступа между строками
    /// </summary>
    protected virtual void CreateLineSpacing()
    {
        AddChild(new VBorderSpacingControl(LineHeight));
    }

    /// <summary>
    /// Открыть/закрыть таблицу
    /// </summary>
    public void ToggleDetails()
    {
        // The state is flipped first so that BlockHeight below returns the height for the new
        // state.
        IsExpanded = !IsExpanded;
        SoundManager.Instance.PlaySoundByName("click_base");
        _targetSize = BlockHeight();
        // Expanding grows the height and collapsing shrinks it. This assumes _forward stays in
        // step with IsExpanded, starting false while collapsed.
        _forward = !_forward;
        _collapsing = true;

        if (IsExpanded == false)
        {
            foreach (ThroneEmperorInnerGiftElement element in _innerGiftElements)
            {
                // Hints over tiles that are about to be clipped are hidden so they do not hang
                // over a collapsed block.
                element.HideHint();
            }
        }

        Update();
    }

    /// <summary>
    /// Текущая высота блока
    /// </summary>
    protected int BlockHeight()
    {
        // Assumes every row has the height of the first row.
        HorizontalLayout firstRow = GetChild<HorizontalLayout>();
        int rowHeight = firstRow.UIWidget.height;

        // Example with 3 rows expanded, 40px rows: 100 + 40*3 + 2*15 = 250. Collapsed: 100 + 40*1
        // + 0 = 140.
        return PrefabAdditionalHeight() + rowHeight * ShowRowsCount() + (ShowRowsCount() - 1) * LineHeight;
    }

    protected override void FrameUpdate()
    {
        if (!_collapsing)
        {
            return;
        }

        int h = UIWidget.height;

        if (!_forward)
        {
            // Moves about 750px per second regardless of frame rate, clamped at the target so it
            // never overshoots.
            h -= (int)(Time.deltaTime * TOGGLE_SPEED);
            if (h < _targetSize)
            {
                h = _targetSize;
                _collapsing = false;
            }
        }
        else
        {
            h += (int) (Time.deltaTime * TOGGLE_SPEED);
            if (h > _targetSize)
            {
                h = _targetSize;
                _collapsing = false;
            }
        }
        UIWidget.height = h;

        // Anchors are reset on all child widgets every frame, so tiles follow the changing height.
        foreach (UIWidget w in UIWidget.GetComponentsInChildren<UIWidget>())
        {
            w.ResetAnchors();
            w.UpdateAnchors();
        }

        if (_scroll != null)
        {
            // The surrounding scroll is refreshed so that content below the block moves with the
            // animation; without a scroll the panel is refreshed instead.
            _scroll.Update();
        }
        else
        {
            ParentPanel.Update();
        }
    }
}
