using DictionaryInfo;
using EZData;

/// <summary>
/// Виджет элемента внутренних подарков
/// </summary>
public class ThroneEmperorInnerGiftElement : DynamicControl
{
    /// <summary>
    /// Id артефакта/предмета
    /// </summary>
    private int _id;

    /// <summary>
    /// Тип артефакта
    /// </summary>
    private int _boostType;

    /// <summary>
    /// Значение бонуса артефакта
    /// </summary>
    private double _boostValue;

    /// <summary>
    /// Находится в блоке с тоглом
    /// </summary>
    private bool _inToggleBlock;

    /// <summary>
    /// Возможность загружать изображения автоматически.
    /// </summary>
    public bool AutoLoadImage { get; set; }

    /// <summary>
    /// Общее количество
    /// </summary>
    private readonly Property<int> _privateCountValueProperty = new Property<int>();

    /// <summary>
    /// Общее количество
    /// </summary>
    public Property<int> CountValueProperty
    {
        get { return _privateCountValueProperty; }
    }

    /// <summary>
    /// Общее количество
    /// </summary>
    public int CountValue
    {
        get { return CountValueProperty.GetValue(); }
        set { CountValueProperty.SetValue(value); }
    }

    /// <summary>
    /// Иконка
    /// </summary>
    private readonly Property<UnityEngine.Texture2D> _privateImageProperty = new Property<UnityEngine.Texture2D>();

    /// <summary>
    /// Иконка
    /// </summary>
    public Property<UnityEngine.Texture2D> ImageProperty
    {
        get { return _privateImageProperty; }
    }

    /// <summary>
    /// Иконка
    /// </summary>
    public UnityEngine.Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    /// <summary>
    /// Текст подсказки.
    /// </summary>
    private readonly Property<string> _privateHintTextProperty = new Property<string>();

    /// <summary>
    /// Текст подсказки.
    /// </summary>
    public Property<string> HintTextProperty
    {
        get { return _privateHintTextProperty; }
    }

    /// <summary>
    /// Текст подсказки.
    /// </summary>
    public string HintText
    {
        get { return HintTextProperty.GetValue(); }
        set { HintTextProperty.SetValue(value); }
    }

    /// <summary>
    /// Подсказка
    /// </summary>
    private Hint _hint;

    /// <summary>
    /// Default prefab path; other layouts can pass their own prefab to reuse this element.
    /// </summary>
    public ThroneEmperorInnerGiftElement(string prefabName = "WorldThrone/Presents/ThroneEmperorInnerGiftElement") : base(prefabName) { }

    /// <summary>
    /// Вывод элемента
    /// </summary>
    public void SetItem(int id, int count, bool inToggleBlock)
    {
        // The id is stored before anything else because the hint text and LoadImage both look up
        // the item by it.
        _id = id;
        _inToggleBlock = inToggleBlock;
        CountValue = count;
        // The hint shows the item's localized name; the dictionary is indexed by the same item id.
        HintText = (string) Language.Items.Name[_id];

        // When AutoLoadImage is off the icon stays empty until LoadImage is called from outside,
        // e.g. by the owning gifts block.
        if (AutoLoadImage)
        {
            LoadImage();
        }
    }

    public override void Clean()
    {
        base.Clean();

        // Cancels any pending wait registered under this instance's hash code so it does not fire
        // after the control is cleaned.
        Helper.StopWait("ShopItemBonusItem.LoadImage." + GetHashCode());
    }

    public void LoadImage()
    {
        // An id of 0 means SetItem has not been called yet, so there is nothing to look up.
        if (_id == 0)
        {
            return;
        }

        Item item = CoreBase.Game.Dictionary.Items[_id];
        SetImage(ImageProperty, item.IconURL, false);
    }

    /// <summary>
    /// Скрываем подсказку, если вдруг она забастовала и не скрылась
    /// </summary>
    public void HideHint()
    {
        if(_hint)
        {
            _hint.HideHint();
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // The Hint component sits on the prefab instance, so it only exists after the base class
        // has built the controls.
        _hint = Instance.GetComponent<Hint>();
        if(_hint)
        {
            // Inside the toggle block the hint skips one clip depth, so the collapsing table's
            // clipping does not cut it off.
            _hint.SkipClipDepth = _inToggleBlock ? 1 : 0;
        }
    }
}
