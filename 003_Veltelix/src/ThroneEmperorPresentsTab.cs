using EZData;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Вкладка "Подарки"
/// </summary>
public class ThroneEmperorPresentsTab : VerticalDynamicContent
{
    /// <summary>
    /// Контрол кнопок подразкладок
    /// </summary>
    private TabControl _tab;

    /// <summary>
    /// Созданы ли подвкладки
    /// </summary>
    private bool _neastedTabsCreated;

    private FlexibleHorizontalLayout _hlayout;

    /// <summary>
    /// Видимость рамки F
    /// </summary>
    private readonly Property<bool> _privateFullBorderVisibleProperty = new Property<bool>();

    /// <summary>
    /// Видимость рамки F
    /// </summary>
    public Property<bool> FullBorderVisibleProperty
    {
        get { return _privateFullBorderVisibleProperty; }
    }

    /// <summary>
    /// Видимость рамки F
    /// </summary>
    public bool FullBorderVisible
    {
        get { return FullBorderVisibleProperty.GetValue(); }
        set { FullBorderVisibleProperty.SetValue(value); }
    }

    /// <summary>
    /// Контент с набором артефактов
    /// </summary>
    private ThroneEmperorItemsContent _itemsContent;

    /// <summary>
    /// 768 is passed to the base content unchanged.
    /// </summary>
    public ThroneEmperorPresentsTab(string prefab = "EmptyControlWithBackgroundAndSpace") : base(prefab, 768)
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // The border starts full; the items tab can narrow it later through
        // ChangeVisibleFullBorder.
        FullBorderVisible = true;
        bool isWinner = IsWinner();
        Data.Set("isWinner", isWinner);
        CompetitionData comp = CoreBase.Game.CompetitionsManager.ThroneBattleCompetition;

        // Если не победил, и нет соревнования на этой неделе - выводим сообщение
        if (!isWinner && (comp == null || (comp.CompetitionStatus != CompetitionStatus.Started && comp.CompetitionStatus != CompetitionStatus.Finished)))
        {
            ThroneEmperorInformationMessageBlock message = AddChild(IoCSetup.Resolve<ThroneEmperorInformationMessageBlock>(Language.EmperorKingdom.InformationTabGifts_Text3));
            message.IsFlexibleHeight = true;

            return;
        }

        _hlayout = new FlexibleHorizontalLayout();
        
        // Инициализация контрола таб
        _tab = InitTabControl();
        
        // Добавление элементов перед лейаутом
        AddTopControls();
        
        // Добавление и настройка лейаута
        AddChild(_hlayout);
        
        // Добавление горизонтального спейсинга
        AddHorizontalSpacing(_hlayout);

        // Добавление контрола таб
        _hlayout.AddChild(_tab);

        AddHorizontalSpacing(_hlayout);
        
        // Создание вложенных таб
        CreateNeastedTabs();
    }

    /// <summary>
    /// Метод инициализации контрола табов
    /// </summary>
    protected virtual TabControl InitTabControl()
    {
        return new TabControl("WorldThrone/Presents/PresentsTabButton", "EmptyControl");
    }

    /// <summary>
    /// Метод добавления горизонтального спейсинга
    /// </summary>
    protected virtual void AddHorizontalSpacing(FlexibleHorizontalLayout layout)
    {
        layout.AddChild(new SpacingControl(20));
    }

    /// <summary>
    /// Метод создания элементов перед лейаутом
    /// </summary>
    protected virtual void AddTopControls()
    {
        AddChild(new VBorderSpacingControl(15));
    }

    /// <summary>
    /// Обработчик события клика по кнопке таб
    /// </summary>
    protected void OnSelectTabHandler()
    {
        // The full border is shown on the first tab, or when no claim is available on the items
        // tab.
        FullBorderVisible = _tab.SelectedIndex == 0 || !_itemsContent.CanTakeArmor();
    }

    /// <summary>
    /// Обработчик изменения видимости рамки
    /// </summary>
    protected void ChangeVisibleBorderHandler(bool visible)
    {
        FullBorderVisible = visible;
    }

    public override void Clean()
    {
        if (_itemsContent != null)
        {
            _itemsContent.ChangeVisibleFullBorder -= ChangeVisibleBorderHandler;
        }
        
        base.Clean();
    }

    /// <summary>
    /// Создание вложенных табов
    /// </summary>
    private void CreateNeastedTabs()
    {
        if (_neastedTabsCreated)
        {
            return;
        }

        // Создание вкладки
        CreateTab(IoCSetup.Resolve<ThroneEmperorGiftsContent>(), Language.EmperorKingdom.SubTab_ChestsGifts);

        // Вкладка с набором артефактов
        _itemsContent = IoCSetup.Resolve<ThroneEmperorItemsContent>();
        // The subscription happens before the items content builds, because it raises the event
        // once the armors arrive.
        _itemsContent.ChangeVisibleFullBorder += ChangeVisibleBorderHandler;
        CreateTab(_itemsContent, Language.EmperorKingdom.RulerJotunheimSet_Tab);        
        
        // The armour set tab (index 1) opens first. The handler is attached afterwards, so this
        // initial selection does not trigger it.
        _tab.SetSelectedIndex(1, false);
        _tab.Changed += OnSelectTabHandler;
        
        _neastedTabsCreated = true;
    }

    /// <summary>
    /// Создание вкладки
    /// </summary>
    private void CreateTab(DynamicControl tabContent, string tabName)
    {
        // CreateTab does nothing if _tab has not been initialized yet.
        if(_tab == null)
        {
            return;
        }
        
        TabButton tab = _tab.AddTab(tabContent);
        tab.Text = tabName;
    }

    /// <summary>
    /// Метод проверки, является ли игрок императором
    /// </summary>
    protected bool IsWinner()
    {
        return DataHelper.IsMeEmperor;
    }
}
