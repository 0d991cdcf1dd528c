/*
 * A clickable tile for one rune fragment type that shows its name, icon, held-over-price count and
 * a progress value, with bindable Selected and Enable flags. Clicking passes the tile's stored
 * fragment and count to OnClickEvent subscribers, such as FragmentElementContent. The constructor
 * fills the tile through UpdateTile. CreateControls points the UIForwardEvents component at the
 * parent's game object and reapplies the count and name once the view exists.
 */
using Data;
using UnityEngine;

public class FragmentElement : DynamicControl
{
    /// <summary>
    /// Signature of OnClickEvent: the tile's fragment and its held count.
    /// </summary>
    public delegate void OnClick(DictionaryInfo.RuneFragment faragment, int count);

    protected string _name;

    private DictionaryInfo.RuneFragment _fragment;

    protected int _count;

    private UISprite _classSprite;

    private readonly EZData.Property<string> _privateCountProperty = new EZData.Property<string>();

    private readonly EZData.Property<double> _privateProgressValueProperty = new EZData.Property<double>();

    private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();

    private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();

    private readonly EZData.Property<bool> _privateSelectedProperty = new EZData.Property<bool>();

    private readonly EZData.Property<bool> _privateEnableProperty = new EZData.Property<bool>();

    public event OnClick OnClickEvent;

    /// <summary>
    /// UpdateTile runs while Enable still holds its default false, so the name first gets the
    /// disabled color tag. It becomes the enabled tag only when SetNameText runs again in
    /// CreateControls.
    /// </summary>
    public FragmentElement(DictionaryInfo.RuneFragment fragment, int count): base("BuildingsPanel/RuneShop/Combination/FragmentTile")
    {
        UpdateTile(fragment, count);
        Enable = true;
        if (_fragment == null) return;
        string texturePath = _fragment.Icon;
        
        if (!string.IsNullOrEmpty(texturePath))
        {
            SetImage(ImageProperty, texturePath);
        }
    }
    
    public EZData.Property<string> CountProperty
    {
        get { return _privateCountProperty; }
    }

    public string Count
    {
        get { return CountProperty.GetValue(); }
        set { CountProperty.SetValue(value); }
    }

    public EZData.Property<double> ProgressValueProperty
    {
        get { return _privateProgressValueProperty; }
    }

    public double ProgressValue
    {
        get { return ProgressValueProperty.GetValue(); }
        set { ProgressValueProperty.SetValue(value); }
    }

    public EZData.Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }

    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }

    public EZData.Property<Texture2D> ImageProperty
    {
        get { return _privateImageProperty; }
    }

    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    public EZData.Property<bool> SelectedProperty
    {
        get { return _privateSelectedProperty; }
    }

    public bool Selected
    {
        get { return SelectedProperty.GetValue(); }
        set { SelectedProperty.SetValue(value); }
    }

    public EZData.Property<bool> EnableProperty
    {
        get { return _privateEnableProperty; }
    }

    public bool Enable
    {
        get { return EnableProperty.GetValue(); }
        set { EnableProperty.SetValue(value); }
    }

    /// <summary>
    /// Replaces the fragment and count, then refreshes the count text, the progress value and the
    /// name. The icon is loaded only when the fragment has a non-empty icon path.
    /// </summary>
    public void UpdateTile(DictionaryInfo.RuneFragment fragment, int count)
    {
        _fragment = fragment;
        _name = _fragment.Name;
        _count = count;
        SetCount(_count);
        SetNameText();
        if (_fragment == null) return;
        string texturePath = _fragment.Icon;
        if (!string.IsNullOrEmpty(texturePath))
        {
          SetImage(ImageProperty, texturePath);
        }
    }

    /// <summary>
    /// Plays the tap sound, then hands the stored fragment and count to subscribers.
    /// </summary>
    public void FragmentClick()
    {
        SoundManager.Instance.PlaySoundByName("tap_material", string.Empty);
        OnClickEvent(_fragment, _count);
    }

    /// <summary>
    /// Needs _fragment set, since the price comes from its rune. For example, 30 held against a
    /// price of 50 gives "30/50" and a progress of 0.6.
    /// </summary>
    public virtual void SetCount(int count)
    {
        _count = count;
        Count = Helper.FormatNumberWithSeparator(_count) + '/' +
                Helper.FormatNumberWithSeparator(_fragment.Rune.FragmetPrice.Value);
        ProgressValue = (double)_count / _fragment.Rune.FragmetPrice.Value;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Forwarding events to the parent's game object lets the parent control receive this
        // tile's UI events.
        var targetComponent = Instance.GetComponent(typeof(UIForwardEvents)) as UIForwardEvents;

        if (targetComponent != null)
        {
            targetComponent.target = Parent.Instance.gameObject;
        }
        
        // Reapplied after the view is built, so the name picks up Enable as it now stands.
        SetCount(_count);
        SetNameText();
    }

    /// <summary>
    /// Prefixes the name with an NGUI color tag: one color when Enable is true, another when it is
    /// false.
    /// </summary>
    protected virtual void SetNameText()
    { 
        Name = (Enable ? "[7D7D7D]" : "[FF0000]") + _name;
    }
}
