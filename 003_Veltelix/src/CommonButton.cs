using UnityEngine;

/// <summary>
/// контрол кнопки. позволяет обработать нажатие на кнопку, задать текст и определить массивные углы для кнопки в панели
/// </summary>
public class CommonButton : DynamicControl
{
    /// <param name="prefab">Префаб кнопки</param>
    /// <param name="text">Текст для кнопки</param>
    /// <param name="sideCornersVisible">Боковые углы</param>
	public CommonButton(string prefab, string text = null, bool sideCornersVisible = true) : base(prefab)
	{
		// A null or empty text keeps whatever the prefab or binding already holds.
		if (!string.IsNullOrEmpty(text))
			Text = text;
        SideCornersVisible = sideCornersVisible;
        Enabled = true;
	}

    /// <summary>
    /// Текст для кнопки
    /// </summary>
    private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

    public EZData.Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    /// <summary>
    /// Видимость для боковых углов
    /// </summary>
    private readonly EZData.Property<bool> _privateSideCornersVisibleProperty = new EZData.Property<bool>();

    public EZData.Property<bool> SideCornersVisibleProperty
    {
        get { return _privateSideCornersVisibleProperty; }
    }

    public bool SideCornersVisible
    {
        get { return SideCornersVisibleProperty.GetValue(); }
        set { SideCornersVisibleProperty.SetValue(value); }
    }

    /// <summary>
    /// Состояние кнопки - вкл/выкл
    /// </summary>
    private readonly EZData.Property<bool> _privateEnabledProperty = new EZData.Property<bool>();

    public EZData.Property<bool> EnabledProperty
    {
        get { return _privateEnabledProperty; }
    }

    public bool Enabled
    {
        get { return EnabledProperty.GetValue(); }
        set { EnabledProperty.SetValue(value); }
    }

    public event EmptyHandler Clicked;

    /// <summary>
    /// Вызывается при нажатии на кнопку
    /// </summary>
    public void Click()
    {
        // Without subscribers the click does nothing.
        if (Clicked != null)
            Clicked();
    }

    

    /// <summary>
    /// The size is cached after the first read while visible; later resizes or visibility changes
    /// do not update it.
    /// </summary>
    private Point originalSize;
    public override Point PreferableSize
    {
        get 
        {
            if (originalSize != null) return originalSize;

            // A hidden button reports an empty size and caches nothing, so it is measured again
            // later.
            if (!Visible || !WeakVisible) return new Point();

            originalSize = base.PreferableSize;
            return originalSize;
        }
    }
}
