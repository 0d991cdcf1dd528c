/*
 * Stands in the stone grid as a placeholder that remembers a stone, class, name and count. It
 * builds the real JewelryElement tile only when Create is called and drops it again on Remove.
 * Count and tile updates are always stored, but reach the inner tile only while it exists. Clicks
 * on the inner tile are relayed through OnClickEvent.
 */
using Braredex.Vikings.Server.API.Dictionary;
public class JewelryElementContent : DynamicControl
{
    public delegate void OnClick(DictionaryInfo.Stone stone, MaterialClassType classType, int count);
    public DictionaryInfo.Stone Stone;
    public MaterialClassType ClassType;
    private string _name;
    private int _count;
    private JewelryElement _item;
    public OnClick OnClickEvent;

    public override Point PreferableSize
    {
        // A fixed slot size of 152 by 206 keeps the space reserved even when no inner tile exists.
        get { return new Point(152, 206); }
    }

    public string ElementKey
    {
        // Joins the name and the class text; for example, a stone named Amber with class Magic
        // gives AmberMagic.
        get { return _name + ClassType.ToString(); }
    }

    public JewelryElementContent(MaterialClassType classType, DictionaryInfo.Stone stone, string name, int count) : base(null)
    {
        Stone = stone;
        ClassType = classType;
        _name = name;
        _count = count;
    }

    public void SetCount(int count)
    {
        _count = count;
        if (_item != null) {
            _item.SetCount(count);
        }
    }

    public void UpdateTile(MaterialClassType classType, DictionaryInfo.Stone stone, string name, int count)
    {
        Stone = stone;
        ClassType = classType;
        _name = name;
        _count = count;

        if (_item != null)
        {
            _item.UpdateTile(classType, stone, name, count);
        }
    }

    public void Create()
    {
        // Repeat calls do nothing, so a tile that stays visible is built only once.
        if (_item != null)
            return;

        _item = IoCSetup.Resolve<JewelryElement>(ClassType, Stone, _name, _count);
        _item.OnClickEvent += OnClickHandler;
        AddChild(_item);
    }

    public void Highlight(bool highlight)
    {
        if (_item != null)
        {
            _item.Selected = highlight;
        }
    }

    void OnClickHandler(DictionaryInfo.Stone stone, MaterialClassType classType, int count)
    {
        OnClickEvent(stone, classType, count);
    }

    public void Remove()
    {
        if (_item == null)
            return;
        // The handler is detached before the tile is removed and cleaned, so the dropped tile no
        // longer reaches this relay.
        _item.OnClickEvent -= OnClickHandler;
        RemoveChild(_item);
        _item.Clean();
        _item = null;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        UIWidget.pivot = UIWidget.Pivot.Center; 
    }
}
